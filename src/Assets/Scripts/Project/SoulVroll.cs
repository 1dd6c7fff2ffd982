/*
 * Runs the final Vroll form fight. The boss waits at its start position with colliders off until
 * Appear and BeginBattle are called. Actions run by added ActionLogic components take over from
 * there: after a fly, MoveFinished picks shooting or summoning. Animation events do the work:
 * AE_SpawnProjectile fires a fan of orbs, AE_AttackFinished replays Shoot until NumberOfShotCycles
 * is reached and then tells the fire action, and AE_Summon creates a vortex. Phase and shot cycles
 * rise as damage lowers HP. Death clears orbs, the vortex and pillar damage before the death
 * action runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoulVroll : VrollBoss
{
	// Constants
	public const float GroundDistanceClosest = 0.868f;

	public const float GroundDistanceFurthest = 1.45f;

	[SerializeField]
	private GameObject SoulOrbObj;

	[SerializeField]
	private GameObject SoulVortexObj;

	[SerializeField]
	private GameObject SoulPillarObj;

	[SerializeField]
	private GameObject SoulEruptionObj;

	[SerializeField]
	private GameObject SoulFinalEruptionObj;

	[SerializeField]
    private ParticleSystem AuroraPTFX;

	public GlowControl WhiteOut;

	// Properties ----------------------
	public override int HPMax { get { return 4100; } }

	public override float GspMax { get { return 0.5f; } }

	public override float Air { get { return 1f; } }

	public override float MeleeDamageMultiplier { get { return 1.35f; } }

	public override float FireDamageMultiplier { get { return 1f; } }

	public override float IceDamageMultiplier { get { return 1f; } }

	public override float MagicDamageMultiplier { get { return 3.25f; } }

	public override bool UsesCollisions { get { return false; } }

	public override bool UsesPhysicsMovement { get { return false; } }

	public override float KnockbackMultiplier { get { return 0.75f; } }

	public override ImpactType ImpactType { get { return ImpactType.SPIRIT; } }



	// Properties ---------------------
	private float ActionCounter { get; set; }

	private float ActionCounterTarget { get; set; }

	private SoulVrollFlyAL FlyAL { get; set; }

	private SoulVrollFireAL ShootAL { get; set; }

	private SoulVrollSummonAL SummonAL { get; set; }

	private SoulVrollDeathAL DeathAL { get; set; }

	/// <summary>
	/// Passed to every orb launched.
	/// </summary>
	public int Phase { get; set; }

	/// <summary>
	/// Shoot animations per shoot action: 1, then 2 from phase 1, then 3 from phase 2.
	/// </summary>
	public int NumberOfShotCycles { get; set; }

	private GameObject[] SoulPillar { get; set; }

	/// <summary>
	/// Zero-based index of the current shoot cycle; it also picks the orb count and orb setup.
	/// </summary>
	private int SoulShotCurrent { get; set; }

	private Color TrailColourStart { get; set; }

	private Color TrailColourEnd { get; set; }

	/// <summary>
	/// Tracked so they can be exploded at death; inactive ones are pruned each frame.
	/// </summary>
	private List<Projectile> SoulOrbs { get; set; }

	private SoulVortex SoulVortex { get; set; }



	// Init ----------------------------

	public override void Initiate()
	{
		base.Initiate();
		TrailColourStart = new Color(0.6f, 0f, 0.5f, 0.5f);
		TrailColourEnd = new Color(0.1f, 0.05f, 0.740f, 0.5f);
		SoulOrbs = new List<Projectile>();
		NumberOfShotCycles = 1;
		CharacterAnimation.SpriteFX.AddSpriteTrail();
		// Colliders stay off until BeginBattle turns them on.
		DeactivateColliders();

		SetToInitialPosition();
	}

	protected override void SetupActions()
	{
		Actions = new List<ActionLogic>();
		FlyAL = base.gameObject.AddComponent<SoulVrollFlyAL>();
		Actions.Add(FlyAL);
		ShootAL = base.gameObject.AddComponent<SoulVrollFireAL>();
		Actions.Add(ShootAL);
		SummonAL = base.gameObject.AddComponent<SoulVrollSummonAL>();
		Actions.Add(SummonAL);
		DeathAL = base.gameObject.AddComponent<SoulVrollDeathAL>();
		Actions.Add(DeathAL);
		// Runs after all four actions are added to the list.
		InitiateActions();
	}

	public void SetToInitialPosition()
	{
		SetToPosition(new Vector3(this.Ending.SoulVrollStartingX, GroundDistanceClosest, 0f));
	}

	public void Appear()
	{
		this.CharacterAnimation.SpriteFX.FadeIn(0.3f);
		this.SoundPlayer.PlaySound(SoundIdentifier.B_Thornton_RollUp);
		PlayAnim("Spawn");
	}



	public void BeginBattle()
	{
		// Form 2 here matches VrollFormCurrent and the VrollDefeated(2) call at death.
		this.Stage.StartVrollBattle(2);
		CurrentGameData.VrollFormCurrent = 2;
		this.SoundPlayer.MusicController.PlayMusic("The Dream That Never Was Epilogue");
		CreateSoulPillars();
		ActivateColliders();
		InitiateHPBar();
		RunFlyAction();
		this.Stage.Cam.SetNewBoundary_SoulVroll();
		AuroraPTFX.Play();
	}

	private void CreateSoulPillars()
	{
		this.SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_ChangeElement_Fire);
		float[] xPos = new float[]
		{
			-2.25f,
			2.25f
		};
		SoulPillar = new GameObject[2];
		for (int i = 0; i < SoulPillar.Length; i++)
		{
			SoulPillar[i] = UnityEngine.Object.Instantiate(SoulPillarObj);
			// The two pillars stand at x 3.4825 and 7.9825, at height 0.09.
			SoulPillar[i].transform.position = new Vector2(5.7325f + xPos[i], 0.09f);
		}
	}

	public void RemoveSoulPillars()
	{
		for (int i = 0; i < SoulPillar.Length; i++)
		{
			UnityEngine.Object.Destroy(SoulPillar[i].gameObject);
		}
	}

	public override void AE_AttackFinished()
	{
		PlayAnim("Idle");
		// With 3 cycles: after cycle 0 Shoot replays (index 1), after cycle 1 again (index 2), and
		// after cycle 2 the index resets and the fire action is told the shots are done.
		if (SoulShotCurrent < NumberOfShotCycles - 1)
		{
			PlayAnim("Shoot");
			SoulShotCurrent++;
		}
		else
		{
			SoulShotCurrent = 0;
			ShootAL.LastShotFinished();
		}
	}

	public override void AE_SpawnFinished()
	{
		PlayAnim("Idle");
	}

	public override void AE_Summon()
	{
		CreateSoulVortex();
	}

	public override void AE_SpawnProjectile()
	{
		LaunchOrbs();
	}

	private void CreateSoulVortex()
	{
		this.Stage.Cam.ShakeCamera(0.15f, 0.85f);
		this.SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_8);
		GameObject vortexObj = UnityEngine.Object.Instantiate(SoulVortexObj);
		vortexObj.transform.position = Turret.transform.position;
		this.SoulVortex = vortexObj.GetComponent<SoulVortex>();
		float random = UnityEngine.Random.value;
		int soulVortexMoveDir = 1;
		// Random 50/50 choice of the vortex's direction.
		if (random > 0.5f)
		{
			soulVortexMoveDir = -1;
		}
		this.SoulVortex.Initiate(soulVortexMoveDir, this.SoundPlayer);
	}

	public override void UpdateStandardAnimations()
	{
		PlayAnim("Idle");
	}

	public void RunFlyAction()
	{
		FlyAL.RunAction();
	}

	public void MoveFinished(int actionType)
	{
		if (actionType == 0)
		{
			ShootAL.RunAction();
		}
		else
		{
			SummonAL.RunAction();
		}
	}



	private void LaunchOrbs()
	{
		int orbCount = 4;
		float orbSpacing = 30f;
		if (SoulShotCurrent == 1)
		{
			// The middle cycle fires 3 orbs; the others fire 4.
			orbCount = 3;
		}
		this.SoundPlayer.PlaySound(SoundIdentifier.NPC_Warp_4);
		for (int i = 0; i < orbCount; i++)
		{
			// Direction
			float angle = Calculations.GetSpacedPosition(i, orbCount, orbSpacing) + 90f;
			Vector3 dir = Calculations.ConvertAngleToDirection(angle);
			// Spawn
			GameObject orbObj = UnityEngine.Object.Instantiate(SoulOrbObj);
			// Each orb starts 0.15 units out from the turret along its own direction.
			Vector3 pos = Turret.transform.position + dir * 0.15f;
			// Launch
			SoulOrb soulOrb = orbObj.GetComponent<SoulOrb>();
			soulOrb.SetupOrb(SoulShotCurrent, Phase);
			soulOrb.Launch(dir, pos, this.SoundPlayer);
			SoulOrbs.Add(soulOrb);
		}
	}

	public override void UpdateNonFixed()
	{
		if (!IsDead && IsActive)
		{
			ActionCounter += Time.deltaTime;
			if (ActionCounter >= ActionCounterTarget)
			{
				ActionCounter = 0f;
			}
		}
		if (SoulOrbs.Count > 0)
		{
			// Iterates over a copy so removing inactive orbs does not break the enumeration.
			List<Projectile> soulOrbs = new List<Projectile>(SoulOrbs);
			foreach (Projectile soulOrb in soulOrbs)
			{
				if (!soulOrb.IsActive)
				{
					SoulOrbs.Remove(soulOrb);
				}
			}
		}
	}

	private void UpdatePhase()
	{
		if (Phase < 2)
		{
			// With 4100 max, phase 1 starts at 2870 HP or less and phase 2 at 1435 or less. One
			// step per call, so phase 2 can only follow a later hit.
			float hpFraction = (float)HP / HPMax;
			if (Phase == 0)
			{
				if (hpFraction <= 0.7f)
				{
					Phase = 1;
					NumberOfShotCycles = 2;
				}
			}
			else if (Phase == 1 && hpFraction <= 0.35f)
			{
				Phase = 2;
				NumberOfShotCycles = 3;
			}
		}
	}

	public void StopTrail()
	{
		this.CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
	}

	public void StartFlightTrail()
	{
		this.CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1f, 0.2f, TrailColourStart, TrailColourEnd, Vector2.zero);
	}

	protected override void KnockBack(int dir, int damage)
	{
		if (DamageType == DamageType.Melee)
		{
			// Melee hits spawn mana orbs instead of moving the boss; for example, damage 40 gives
			// 30 orbs, and damage 100 gives 75, clamped to 55.
			int manaOrbCount = Mathf.RoundToInt(damage * 0.75f);
			manaOrbCount = Mathf.Clamp(manaOrbCount, 0, 55);
			Stage.SpawnManaOrbs(manaOrbCount, GoreSpawnPoint.transform.position);
		}
	}



	protected override void TakeDamage()
	{
		base.TakeDamage();
		CharacterAnimation.SpriteFX.Shaker.Shake(0.05f, 0.25f);
		// Checked after base.TakeDamage so it sees the HP that call leaves.
		UpdatePhase();
	}

	protected override void RunDeathAction()
	{
		base.RunDeathAction();
		// A vortex exists only once a summon has happened.
		if (SoulVortex != null)
		{
			SoulVortex.Deactivate();
		}
		for (int i = 0; i < SoulPillar.Length; i++)
		{
			// The pillars stay, but their "Damage Coin" child is switched off.
			SoulPillar[i].transform.Find("Damage Coin").gameObject.SetActive(false);
		}
		if (SoulOrbs.Count > 0)
		{
			foreach (Projectile soulOrb in SoulOrbs)
			{
				// Explodes every orb still tracked.
				soulOrb.Explode(false, true);
			}
		}
		DeathAL.RunAction();
		DeactivateColliders();
		Stage.VrollDefeated(2);
	}

	public void ShowDyingFX()
	{
		CharacterTrans.transform.Find("Energy PTFX").GetComponent<ParticleSystem>().Stop();
		GameObject eruption = UnityEngine.Object.Instantiate(SoulEruptionObj);
		eruption.transform.position = Position;
	}

	public void Erupt()
	{
		GameObject eruption = UnityEngine.Object.Instantiate(SoulFinalEruptionObj);
		eruption.transform.position = Position;
		AuroraPTFX.Stop();
		this.SoundPlayer.PlaySound(SoundIdentifier.B_Vroll_Dragon_Scream);
		this.SoundPlayer.PlaySound(SoundIdentifier.B_Soul_Vroll_Death);
		this.Stage.SoundPlayer.FadeOutSound(SoundIdentifier.B_Vroll_SoulExplode_Loop, 1.25f);
	}
}
