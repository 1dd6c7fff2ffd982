/*
 * Defines a boss minion that rides at a fixed offset from its MotherBeholder and periodically
 * drops eggs. The boss creates it, hands over itself and the offset through SetMotherOffset, and
 * then moves it through SetToPosition, which adds that offset. After a 0.65-second fade-in it
 * starts a random timer for each egg. On death it unregisters from the boss and destroys itself.
 * The empty overrides leave it with no AI, grounding, stagger, animation switching or knockback.
 */
using System;
using System.Collections;
using UnityEngine;

public class MotherBeholderEggSpawner : Enemy
{
	public override int HPMax { get { return 35;  } }

	public override float PlayerTrackingRange { get { return 20f; } }

	public override float ActivationRange { get { return 20f; } }

	public override SoundIdentifier DeathSound { get { return SoundIdentifier.I_Impact_Squishy; } }

	[SerializeField]
	private GameObject EggObj;

	protected override void SetupActions()
	{
	}

	protected override void InitiateAI()
	{
	}

	public override void CancelAllActions()
	{
	}

	public override void FindGround()
	{
	}

	public override void Stagger()
	{
	}

	public override void UpdateStandardAnimations()
	{
	}

	private const string ROUTINE_APPEAR = "RoutineAppear";

	/// <summary>
	/// Set by SetMotherOffset; RunDeathAction calls into it, so it must be set before the spawner
	/// dies.
	/// </summary>
	private MotherBeholder MotherBeholder { get; set; }

	private Vector3 MotherOffset { get; set; }

	private bool SpawningOn { get; set; }

	private float SpawnCounter { get; set; }

	private float SpawnLimit { get; set; }

	// Init

	public override void Initiate()
	{
		base.Initiate();
		SetState(new BeholderCS());
		SpawnedByBoss = true;
		SetSpawnLimit();
		// The integer Range excludes 4, giving 0, 90, 180 or 270 degrees.
		int quarterTurns = UnityEngine.Random.Range(0, 4);
		float rotation = quarterTurns * 90f;
		base.transform.localEulerAngles = new Vector3(0f, 0f, rotation);
		float duration = 0.65f;
		CharacterAnimation.SpriteFX.FadeIn(duration);
		CharacterAnimation.SpriteFX.Shaker.Shake(0.115f, duration);
		// Started by name so RunDeathAction can stop it with StopCoroutine.
		StartCoroutine(ROUTINE_APPEAR, duration);
	}

	private IEnumerator RoutineAppear(float duration)
	{
		yield return new WaitForSeconds(duration);
		SpawningOn = true;
		// The counter starts at 4.5 against a 5–9 s limit, so the first egg comes 0.5–4.5 s after
		// appearing.
		SpawnCounter = 4.5f;
	}

	public void SetMotherOffset(MotherBeholder motherBeholder, Vector3 offset)
	{
		MotherBeholder = motherBeholder;
		MotherOffset = offset;
	}

	public override void SetToPosition(Vector3 newPos)
	{
		// For example, boss at (10, 5) with offset (-0.4, 0) places the spawner at (9.6, 5).
		base.SetToPosition(newPos + MotherOffset);
	}

	// Death

	protected override void RunDeathAction()
	{
		SoundPlayer.PlaySoundDistance(DeathSound, Position);
		GameObject deathEffect = Instantiate(DeathPTFX);
		deathEffect.transform.position = GoreSpawnPoint.transform.position;
		MotherBeholder.RemoveSpawnerFromList(this);
		// Stops a pending appear from switching spawning back on after death.
		StopCoroutine(ROUTINE_APPEAR);
		SpawningOn = false;
		Destroy(gameObject);
	}

	// Spawning

	public override void UpdateNonFixed()
	{
		base.UpdateNonFixed();
		if (SpawningOn)
		{
			UpdateSpawning();
		}
	}

	private void SetSpawnLimit()
	{
		SpawnLimit = UnityEngine.Random.Range(5f, 9f);
	}

	private void UpdateSpawning()
	{
		SpawnCounter += Time.deltaTime;
		if (SpawnCounter >= SpawnLimit)
		{
			SpawnCounter = 0f;
			SetSpawnLimit();
			GameObject eggInst = Instantiate(EggObj);
			Egg egg = eggInst.GetComponent<Egg>();
			egg.SetToPosition(Position);
			// Eggs travel away from the boss: a spawner to the boss's left (negative offset x)
			// sends them left.
			if (MotherOffset.x < 0f)
			{
				egg.MoveDir = -1;
			}
			else
			{
				egg.MoveDir = 1;
			}
			this.SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Egg_Spawn, Position);
		}
	}

	protected override void KnockBack(int dir, int damage)
	{
	}

	protected override void TakeDamage()
	{
		base.TakeDamage();
		CharacterAnimation.SpriteFX.Shaker.Shake(0.085f, 0.25f);
	}
}
