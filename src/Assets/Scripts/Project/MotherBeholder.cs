/*
 * Runs a flying boss fight. After a short intro wait, endless eased coroutines drift the boss
 * sideways across the arena and bob it up and down, writing into Position. UpdateMovement then
 * pushes that position into the rigidbody and drags any egg spawners along. Each frame
 * UpdateNonFixed runs the burst shooting from four turrets, spawns up to three egg spawners from
 * phase 1 on, and checks whether falling HP should advance the phase. On death it kills the
 * spawners, plays effects, and unlocks an achievement if the fight took 60 seconds or less.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MotherBeholder : Boss
{
	/// <summary>
	/// Equals ArenaEdgeRight minus ArenaEdgeLeft (spawn x plus and minus 4.5), so one sweep crosses
	/// the whole arena.
	/// </summary>
	private const float TravelXDistance = 9f;
	/// <summary>
	/// Seconds for one full sideways sweep.
	/// </summary>
	private const float MoveXDuration = 14f;

	/// <summary>
	/// Height of the vertical bob above ArenaLower.
	/// </summary>
	private const float TravelYDistance = 1.3f;

	/// <summary>
	/// Radius of the circle around the boss on which egg spawners sit.
	/// </summary>
	private const float EggSpawnerDistance = 0.4f;
	private const float EggSpawnerFrequency = 5f;

	[SerializeField]
	private GameObject EggSpawnerObj;

	[SerializeField]
	private GameObject ProjectileObj;

	[SerializeField]
	private GameObject ProjectilePTFXObj;

	/// <summary>
	/// Used with the string overloads of StartCoroutine and StopCoroutine, so the fight timer can
	/// be stopped by name at death.
	/// </summary>
	private const string ROUTINE_TIME_COUNT = "RoutineTimeCount";

	public override int HPMax { get { return 900; } }

	public override bool UsesCollisions { get { return false; } }

	public override bool UsesPhysicsMovement { get { return false; } }



	public override float MagicDamageMultiplier { get { return 0.825f; } }

	private float ArenaEdgeLeft { get; set; }

	private float ArenaEdgeRight { get; set; }

	private float ArenaLower { get; set; }

	private float VelocityMultiplier { get; set; }

	/// <summary>
	/// Seconds for one full bob; the initial descent uses half of it.
	/// </summary>
	private float MoveYDuration { get; set; }

	private Transform[] Turrets { get; set; }

	private int Phase { get; set; }

	private SoundIdentifier[] DamageSounds { get; set; }

	private int DamageSoundCount { get; set; }

	private int DamageSoundThreshold { get; set; }

	private List<MotherBeholderEggSpawner> EggSpawners { get; set; }

	/// <summary>
	/// Angle in degrees of the last spawner placed; each new spawner steps on from it and wraps at
	/// 360.
	/// </summary>
	private float EggSpawnerSpawnAngle { get; set; }

	/// <summary>
	/// Seconds between bursts; 0 turns shooting off, and it stays 0 until the intro wait sets phase
	/// 0.
	/// </summary>
	private float ShotFrequency { get; set; }

	/// <summary>
	/// Maximum number of live spawners; 0 disables spawning until phase 1 sets it to 3.
	/// </summary>
	private int SpawnerLimit { get; set; }

	private float ShotCounter { get; set; }

	private float ShotCounterLimit { get; set; }

	/// <summary>
	/// 0 while waiting for the next burst, 1 while a burst is firing.
	/// </summary>
	private int ShotState { get; set; }

	private int ShotCount { get; set; }

	private int ShotTotal { get; set; }

	private float SpawnerCounter { get; set; }

	private float SpawnerCounterLimit { get; set; }

	/// <summary>
	/// Index of the turret that fires next, cycling 0 to 3.
	/// </summary>
	private int TurretCurrent { get; set; }

	private float TimeCounter { get; set; }

	public override void Initiate()
	{
		base.Initiate();
		EggSpawners = new List<MotherBeholderEggSpawner>();
		InitiateHPBar();
		// Fixed spawn point; the arena edges are derived from its x.
		Vector3 pos = new Vector3(162.175f, 9.98f, 0f);
		MoveYDuration = 5.5f;
		SetToPosition(pos);
		ArenaEdgeLeft = pos.x - 4.5f;
		ArenaEdgeRight = pos.x + 4.5f;
		StartCoroutine(RoutineIntroWait());
		Turrets = new Transform[4];
		for (int i = 0; i < Turrets.Length; i++)
		{
			// Needs child transforms named "Turret 0" through "Turret 3".
			Turrets[i] = CharacterTrans.transform.Find("Turret " + i).transform;
		}
		DamageSounds = new SoundIdentifier[]
		{
			SoundIdentifier.B_MotherBeholder_Damage1,
			SoundIdentifier.B_MotherBeholder_Damage2,
			SoundIdentifier.B_MotherBeholder_Damage3
		};
		SetDamageSoundThreshold();
		SoundPlayer.PlaySound(SoundIdentifier.B_MotherBeholder_Noise1);
		// ShotFrequency is still 0 here, so this first limit falls between -0.3 and 0.3. Phase 0
		// then starts ShotCounter at -1.5, so the first burst begins about 1.2 to 1.8 seconds
		// after the intro.
		SetShotCounterLimit();
		SetSpawnerCounterLimit();
		StartCoroutine(ROUTINE_TIME_COUNT);
	}

	private void SetDamageSoundThreshold()
	{
		// The integer Range excludes its maximum, so a damage sound plays every 2 or 3 hits.
		DamageSoundThreshold = UnityEngine.Random.Range(2, 4);
	}

	private void SetShotCounterLimit()
	{
		// Outside a burst the wait is ShotFrequency ±0.3 s (1.7–2.3 s in phase 0); inside a burst
		// shots are 0.2–0.4 s apart.
		if (ShotState == 0)
		{
			ShotCounterLimit = ShotFrequency + UnityEngine.Random.Range(-0.3f, 0.3f);
		}
		else
		{
			ShotCounterLimit = 0.3f + UnityEngine.Random.Range(-0.1f, 0.1f);
		}
	}

	private void SetSpawnerCounterLimit()
	{
		// 3.5 to 6.5 seconds between spawners.
		SpawnerCounterLimit = 5f + UnityEngine.Random.Range(-1.5f, 1.5f);
	}

	public override void UpdateNonFixed()
	{
		base.UpdateNonFixed();
		if (!IsDead)
		{
			if (ShotFrequency > 0f)
			{
				UpdateShooting();
			}
			if (SpawnerLimit > 0 && EggSpawners.Count < SpawnerLimit)
			{
				UpdateSpawning();
			}
			UpdatePhase();
		}
	}

	protected override void UpdateMovement()
	{
		if (!IsDead)
		{
			// Position is only computed by the movement coroutines; this is where the rigidbody
			// actually moves. Spawners are repositioned after it.
			RB.MovePosition(Position);
			UpdateEggSpawnerPositions();
		}
	}

	private IEnumerator RoutineIntroWait()
	{
		yield return new WaitForSeconds(1.15f);
		SetPhase(0);
		// Both coroutines run together; one writes only x and the other only y, each keeping the
		// other's component.
		StartCoroutine(MoveSidewaysInitial());
		StartCoroutine(MoveUpAndDownInitial());
	}

	private IEnumerator MoveSidewaysInitial()
	{
		bool reachedDestination = false;
		float startingPoint = Position.x;
		float timer = 0f;
		while (!reachedDestination)
		{
			// Moves 4.5 left over 7 seconds, ending exactly on ArenaEdgeLeft, where
			// MoveSideways(1) expects to start.
			timer += Time.deltaTime / 7f;
			timer = Mathf.Clamp(timer, 0f, 1f);
			float xDistance = Calculations.EaseInOutQuad(0f, 4.5f, timer, 1f);
			float xPos = startingPoint - xDistance;
			Position = new Vector2(xPos, Position.y);
			// The clamp makes timer reach exactly 1, so this equality check ends the loop.
			if (timer == 1f)
			{
				reachedDestination = true;
			}
			yield return null;
		}
		StartCoroutine(MoveSideways(1));
	}

	private IEnumerator MoveSideways(int dir)
	{
		bool reachedDestination = false;
		float startingPoint = 0f;
		if (dir == 1)
		{
			startingPoint = ArenaEdgeLeft;
		}
		else
		{
			startingPoint = ArenaEdgeRight;
		}
		float timer = 0f;
		while (!reachedDestination)
		{
			timer += Time.deltaTime / MoveXDuration;
			timer = Mathf.Clamp(timer, 0f, 1f);
			float xDistance = Calculations.EaseInOutQuad(0f, TravelXDistance, timer, 1f);
			// Dir 1 runs from the left edge to left + 9, the right edge. Dir -1 runs from the
			// right edge back. Each finished sweep starts the opposite one, so the pattern repeats
			// indefinitely.
			float xPos = startingPoint + xDistance * dir;
			Position = new Vector2(xPos, Position.y);
			if (timer == 1f)
			{
				reachedDestination = true;
			}
			yield return null;
		}
		StartCoroutine(MoveSideways(-dir));
	}

	private IEnumerator MoveUpAndDownInitial()
	{
		bool reachedDestination = false;
		float startingPoint = Position.y;
		float timer = 0f;
		while (!reachedDestination)
		{
			// Descends 1.275 over half of MoveYDuration (2.75 s) before the regular bob starts.
			timer += Time.deltaTime / (MoveYDuration * 0.5f);
			timer = Mathf.Clamp(timer, 0f, 1f);
			float yDistance = Calculations.EaseInOutQuad(0f, 1.275f, timer, 1f);
			float yPos = startingPoint - yDistance;
			Position = new Vector2(Position.x, yPos);
			if (timer == 1f)
			{
				reachedDestination = true;
			}
			yield return null;
		}
		// The bottom of the bob is wherever the descent ended.
		ArenaLower = Position.y;
		StartCoroutine(MoveUpAndDown(1));
	}

	private IEnumerator MoveUpAndDown(int dir)
	{
		bool reachedDestination = false;
		float startingPoint = 0f;
		if (dir == 1)
		{
			startingPoint = ArenaLower;
		}
		else
		{
			startingPoint = ArenaLower + TravelYDistance;
		}
		float timer = 0f;
		while (!reachedDestination)
		{
			timer += Time.deltaTime / MoveYDuration;
			timer = Mathf.Clamp(timer, 0f, 1f);
			float yDistance = Calculations.EaseInOutQuad(0f, TravelYDistance, timer, 1f);
			// For example, dir 1 eases from ArenaLower up to ArenaLower + 1.3 over 5.5 s; dir -1
			// comes back down the same span.
			float yPos = startingPoint + yDistance * dir;
			Position = new Vector2(Position.x, yPos);
			if (timer == 1f)
			{
				reachedDestination = true;
			}
			yield return null;
		}
		StartCoroutine(MoveUpAndDown(-dir));
	}

	private void SetPhase(int phase)
	{
		Phase = phase;
		switch (Phase)
		{
			case 0:
				ShotFrequency = 2f;
				ShotTotal = 3;
				// Offsets the first burst; see the note in Initiate.
				ShotCounter = -1.5f;
				break;
			case 1:
				// Shooting stops in phase 1. SpawnerCounter starts at 3 against a 3.5–6.5 s limit,
				// so the first spawner comes 0.5–3.5 s later.
				ShotFrequency = 0f;
				SpawnerLimit = 3;
				SpawnerCounter = 3f;
				this.SoundPlayer.PlaySound(SoundIdentifier.B_MotherBeholder_Noise2);
				break;
			case 2:
				// Shooting resumes with longer gaps; SpawnerLimit stays 3, so spawning continues
				// alongside it.
				ShotFrequency = 2.4f;
				this.SoundPlayer.PlaySound(SoundIdentifier.B_MotherBeholder_Noise2);
				break;
		}
	}

	private void UpdatePhase()
	{
		if (Phase < 2)
		{
			// With 900 max, phase 1 starts at 630 HP or less and phase 2 at 270 or less. Only one
			// phase advances per call, so a big hit below 30% reaches phase 2 on the next frame.
			float hpPerc = (float)HP / HPMax;
			if (Phase == 0)
			{
				if (hpPerc <= 0.7f)
				{
					SetPhase(1);
				}
			}
			else if (Phase == 1)
			{
				if (hpPerc <= 0.3f)
				{
					SetPhase(2);
				}
			}
		}
	}

	private void UpdateShooting()
	{
		ShotCounter += Time.deltaTime;
		// The first crossing in state 0 only switches to bursting and fires nothing. Each later
		// crossing fires one shot. After ShotTotal shots the state returns to waiting with a new
		// total of 3 or 4.
		if (ShotCounter >= ShotCounterLimit)
		{
			if (ShotState == 0)
			{
				ShotState = 1;
			}
			else
			{
				Shoot();
				ShotCount++;
				if (ShotCount == ShotTotal)
				{
					ShotCount = 0;
					ShotState = 0;
					ShotTotal = UnityEngine.Random.Range(3, 5);
				}
			}
			ShotCounter = 0f;
			SetShotCounterLimit();
		}
	}

	private void Shoot()
	{
		this.SoundPlayer.PlaySoundDistance(SoundIdentifier.B_MotherBeholder_Shoot, Position);
		LaunchProjectile(ProjectileObj, Turrets[TurretCurrent].transform.position);
		GameObject ptfx = Instantiate(ProjectilePTFXObj);
		ptfx.transform.position = Turrets[TurretCurrent].transform.position;
		TurretCurrent++;
		// Wraps the turret index so shots rotate through all four turrets.
		if (TurretCurrent == Turrets.Length)
		{
			TurretCurrent = 0;
		}
	}

	private void UpdateSpawning()
	{
		SpawnerCounter += Time.deltaTime;
		// This only runs while below SpawnerLimit, so the counter pauses at the cap and resumes
		// once a spawner dies.
		if (SpawnerCounter >= SpawnerCounterLimit)
		{
			SpawnerCounter = 0f;
			SetSpawnerCounterLimit();
			CreateEggSpawner();
		}
	}

	protected override void TakeDamage()
	{
		base.TakeDamage();
		CharacterAnimation.SpriteFX.Shaker.Shake(0.05f, 0.25f);
		DamageSoundCount++;
		if (DamageSoundCount == DamageSoundThreshold)
		{
			DamageSoundCount = 0;
			SetDamageSoundThreshold();
			this.SoundPlayer.PlaySound(DamageSounds[UnityEngine.Random.Range(0, DamageSounds.Length)]);
		}
	}

	private void CreateEggSpawner()
	{
		// Steps 85 to 155 degrees from the last spawner to spread them out. Each step is under
		// 360, so a single subtraction is enough to wrap.
		EggSpawnerSpawnAngle += 120f + UnityEngine.Random.Range(-35f, 35f);
		if (EggSpawnerSpawnAngle >= 360f)
		{
			EggSpawnerSpawnAngle -= 360f;
		}
		Quaternion quatPos = Quaternion.AngleAxis(EggSpawnerSpawnAngle, Vector3.forward);
		// Rotates up about z and scales it by 0.4; for example, an angle of 90 gives an offset of
		// (-0.4, 0, 0), to the boss's left.
		Vector3 offset = quatPos * Vector3.up;
		offset *= EggSpawnerDistance;
		GameObject eggSpawnerInst = UnityEngine.Object.Instantiate(EggSpawnerObj);
		MotherBeholderEggSpawner eggSpawner = eggSpawnerInst.GetComponent<MotherBeholderEggSpawner>();
		eggSpawner.SetMotherOffset(this, offset);
		eggSpawner.SpawnedByBoss = true;
		EggSpawners.Add(eggSpawner);
		// Places the new spawner at once instead of waiting for the next movement step.
		UpdateEggSpawnerPositions();
	}

	public void RemoveSpawnerFromList(MotherBeholderEggSpawner spawner)
	{
		EggSpawners.Remove(spawner);
	}

	private void UpdateEggSpawnerPositions()
	{
		foreach (MotherBeholderEggSpawner eggSpawner in EggSpawners)
		{
			// The spawner's override adds its own offset to the boss position.
			eggSpawner.SetToPosition(Position);
		}
	}

	private IEnumerator RoutineTimeCount()
	{
		for (;;)
		{
			// Accumulates fight time from Initiate onward for the quick-kill check.
			TimeCounter += Time.deltaTime;
			yield return null;
		}
	}

	protected override void RunDeathAction()
	{
		GlowControl.FadeOut(0.6f);
		Instantiate(DeathPTFX, Position, Quaternion.identity);
		CharacterAnimation.SpriteFX.IsVisible = false;
		this.SoundPlayer.PlaySound(SoundIdentifier.B_MotherBeholder_Death);
		this.SoundPlayer.PlaySound(SoundIdentifier.I_Dramatic);
		this.SoundPlayer.PlaySound(SoundIdentifier.I_MegaGore);
		DestroyAllEnemiesSpawnedByBoss();
		DeactivateColliders();
		foreach (MotherBeholderEggSpawner spawner in EggSpawners)
		{
			spawner.Kill();
		}
		Transform tentacleParticles = CharacterTrans.transform.Find("tenticlflypart");
		tentacleParticles.GetComponent<ParticleSystem>().Stop();
		Stage.Cam.ShakeCameraFreezeFrame(0.155f, 0.5f);
		Fader fader = Stage.UISystem.CreateFader(Stage.UISystem.transform);
		fader.AlphaMult = 0.75f;
		fader.SetFaderColour(FaderColourType.WHITE);
		fader.Fade(1f, 0f, 0.5f);
		Stage.SetTimeScale(0.1f);
		StartCoroutine(RoutineReturnToNormalSpeed());
		base.RunDeathAction();
		// Stopped by name so TimeCounter is fixed before it is compared.
		StopCoroutine(ROUTINE_TIME_COUNT);
		if (TimeCounter <= 60f)
		{
			Stage.AchievementManager.UnlockAchievement(AchievementType.MOTHER_BEHOLDER_QUICK_KILL);
		}
	}

	private IEnumerator RoutineReturnToNormalSpeed()
	{
		yield return new WaitForSeconds(0.15f);
		Stage.SetTimeScale(1f);
	}
}
