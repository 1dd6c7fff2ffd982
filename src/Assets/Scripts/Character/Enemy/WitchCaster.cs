/*
 * Builds a ranged witch enemy that switches between summoning allies and attacking. Initiate picks
 * the starting mode, and UpdateNonFixed then sets the search action's ranged flag each frame from
 * that mode and the player's horizontal distance. Attack reads that flag to run either the
 * projectile action or the melee action. AE_SpawnProjectile carries out whatever the current mode
 * calls for, and afterwards always returns the witch to attacking. Summoning is armed again only
 * by a delayed coroutine, which starts when deaths bring the summoned list down to the minimum
 * size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WitchCaster : Enemy {
	/// <summary>
	/// SUMMONING means the next AE_SpawnProjectile spawns allies instead of firing a shot or a
	/// tentacle strike.
	/// </summary>
	private enum CasterWitchActionType { ATTACKING, SUMMONING }

	public override int HPMax { get { return 355; } }
	public override int MPMax { get { return 0; } }

	public override float GspMax { get { return 0.7f; } }

	public override float Acc { get { return 5.0f; } }
	public override float Dec { get { return 10.0f; } }
	public override float Air { get { return 10; } }
	public override float Frc { get { return 6; } }

	public override float CollisionWidth { get { return 0.16f; } }
	public override float CollisionUpper { get { return 0.45f; } }
	public override float CollisionLower { get { return 0.00f; } }

	public override float AttackRange { get { return 0.65f; } }
	public override float AttackCooldown { get { return 1.1f; } }
	public override float RangedAttackCooldown { get { return 1.5f; } }

	public override float PlayerTrackingRange { get { return 3.5f; } }
	public override float ActivationRange { get { return 5.0f; } }
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0.6f; } }
	//Resistances
	public override float KnockbackMultiplier { get { return 0.85f; } }

	protected override float StunThreshold { get { return 48f; } }
	protected override int StaggerThreshold { get { return 3; } }
	public override float HeightOfVision { get { return 0.215f; } }
	//Audio
	public override SoundIdentifier AttackSound { get { return SoundIdentifier.E_SkeletonWizard_Attack; } }
	public override SoundIdentifier ShootSound { get { return SoundIdentifier.E_WitchCaster_Attack; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_WitchCaster_Death; } }
	protected override SoundIdentifier HelloSound { get { return SoundIdentifier.E_WitchCaster_Hello; } }
	//Damage Multipliers
	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	public override float FireDamageMultiplier { get { return 2.0f; } }
	public override float IceDamageMultiplier { get { return 0.35f; } }

	//Ranged Values
	public override bool IsRanged { get { return true; } }
	public override float RangeMin { get { return 1.9f; } }
	public override float RangeMax { get { return 2.5f; } }

	protected override int ManaReturn { get { return 30; } }


	[SerializeField] protected GameObject ProjectileObj;
	[SerializeField] protected GameObject ProjectilePTFXObj;

	/// <summary>
	/// When set, the witch starts in ATTACKING mode. Without a summon, the ally list never shrinks,
	/// so summoning never starts later either.
	/// </summary>
	[SerializeField] private bool SummoningDisabled;

	[SerializeField] private GameObject SummonedAllyObj;
	
	private CasterWitchActionType WitchAction { get; set; }
	
	private List<Enemy> SummonedAllies { get; set; }
	/// <summary>
	/// SummonedAllyDied compares the list count to this value with equality, so the delay starts
	/// only when the count lands exactly on it.
	/// </summary>
	protected virtual int MinimumNumberOfAllies { get { return 1; } }
	
	private EnemySearchAndDestroyAL SearchAndDestroy { get; set; } //Referenced frequently
	private EnemyFireProjectileAL ProjectileAL { get; set; }
	private EnemyAttackAL EnemyAttack { get; set; }

	private ParticleSystem TentacleStrike { get; set; }
	
	
	
	public override void Initiate() {
		base.Initiate();

		WitchAction = CasterWitchActionType.SUMMONING;
		if(SummoningDisabled) {
			WitchAction = CasterWitchActionType.ATTACKING;
		}

		SummonedAllies = new List<Enemy>();

		// Requires a child named "Tentacle Strike" with a ParticleSystem; both the melee aim and
		// the melee effect use it.
		TentacleStrike = CharacterTrans.transform.Find("Tentacle Strike").GetComponent<ParticleSystem>();
	}

	//Action Setup
	protected override void SetupActions() {
		// Attack uses ProjectileAL, SearchAndDestroy and EnemyAttack through the stored
		// properties, so their order in this list does not matter here.
		Actions = new List<ActionLogic>();
		Actions.Add(gameObject.AddComponent<EnemySpawnAL>());

		ProjectileAL = gameObject.AddComponent<EnemyFireProjectileAL>();
		Actions.Add(ProjectileAL);

		// Search and Destroy will query the AI to determine which of the below actions will be used
		SearchAndDestroy = gameObject.AddComponent<EnemySearchAndDestroyAL>();
		Actions.Add(SearchAndDestroy);

		Actions.Add(gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add(gameObject.AddComponent<EnemyStaggerAL>());

		EnemyAttack = gameObject.AddComponent<EnemyAttackAL>();
		Actions.Add(EnemyAttack);
		
		InitiateActions();
	}

	//Action Settings
	public override void Attack() {
		// While summoning, UpdateActions forces this flag true, so the projectile action runs and
		// its spawn event performs the summon.
		if(SearchAndDestroy.IsRangedOverride) {
			ProjectileAL.RunAction();
		} else {
			UpdateTentacleDir();
			EnemyAttack.RunAction();
		}
	}


	private void UpdateTentacleDir() {
		// Turns the tentacle effect's yaw to 90 when facing right (1) and to 270 otherwise, so the
		// strike points the way the witch faces.
		if(CharacterAnimation.FacingDir == 1) {
			TentacleStrike.transform.localEulerAngles = new Vector3(22, 90, 270);
		} else {
			TentacleStrike.transform.localEulerAngles = new Vector3(22, 270, 270);
		}
	}


	public override void AE_SpawnProjectile() {
		switch(WitchAction) {
			case CasterWitchActionType.ATTACKING: {
				if(SearchAndDestroy.IsRangedOverride) {
					SoundPlayer.PlaySoundDistance(ShootSound, Position);
					// Both the shot and its particle effect start at the Turret's position, not at
					// the witch's own position.
					LaunchProjectile(ProjectileObj, Turret.transform.position);

					GameObject newPTFX = Instantiate(ProjectilePTFXObj);
					newPTFX.transform.position = Turret.transform.position;
				} else {
					UpdateTentacleDir();
					TentacleStrike.Play();

					SoundPlayer.PlaySoundDistance(SoundIdentifier.E_TentacleFlyer_Death, Position);
				}
				break;
			}


			case CasterWitchActionType.SUMMONING: {
				float[] spawnXPositions;
				spawnXPositions = GetSummonedPositions();

				for(int i = 0; i < spawnXPositions.Length; i++) {
					SpawnAlly(spawnXPositions[i]);
				}

				break;
			}
		}

		// Runs after both branches, so one summon pass produces a single wave and the witch
		// attacks until the delay coroutine sets SUMMONING again.
		WitchAction = CasterWitchActionType.ATTACKING;
	}

	/// <summary>
	/// Returns four horizontal offsets, two on each side of the witch; one ally is spawned per
	/// entry. Subclasses can override it to change the count or the spread.
	/// </summary>
	protected virtual float[] GetSummonedPositions() {
		return new float[] { -0.5f, -1.0f, 0.5f, 1.00f };
	}
	
	private void SpawnAlly(float xOffset) {
		Vector2 spawnPosition;
		// The ally starts 0.75 above the offset point and is then dropped with FindGround; for
		// example, a witch at (3, 1) with offset -0.5 spawns at (2.5, 1.75).
		spawnPosition = Position + (Vector2.right * xOffset) + (Vector2.up * 0.75f);
		
		GameObject allyObject;
		allyObject = Instantiate(SummonedAllyObj);
		
		Enemy enemy;
		enemy = allyObject.GetComponent<Enemy>();
		enemy.SetToPosition(spawnPosition);
		enemy.FindGround();
		enemy.ActivationSpawn();
		enemy.SetSummoner(this);
		
		// Tracking the ally here is what lets SummonedAllyDied count the losses.
		SummonedAllies.Add(enemy);
	}
	
	public override void SummonedAllyDied(Enemy ally) {
		SummonedAllies.Remove(ally);
		
		// With four allies and a minimum of 1, the third death leaves a count of 1 and starts the
		// delay. If the last ally then dies, the count is 0 and nothing new starts.
		if(SummonedAllies.Count == MinimumNumberOfAllies) {
			StartCoroutine(RoutineSwitchToSummoningDelay());
		}
	}
	
	private IEnumerator RoutineSwitchToSummoningDelay() {
		float delayTime;
		delayTime = 12.5f;
		
		// During this 12.5 second wait the witch stays in ATTACKING mode.
		yield return new WaitForSeconds(delayTime);
		
		WitchAction = CasterWitchActionType.SUMMONING;
	}

	
	//UPDATES
	public override void UpdateNonFixed() {
		base.UpdateNonFixed();

		UpdateActions();
	}
	
	
	
	private void UpdateActions() {
		if(IsActive) {
			// In attacking mode she uses melee under 1.4 units of horizontal distance to the
			// player and ranged at 1.4 or more; when inactive, the flag is left as it was.
			if(WitchAction == CasterWitchActionType.ATTACKING) {
				float distanceToPlayer;
				distanceToPlayer = GetXDistanceToPlayer();
				
				if(distanceToPlayer < 1.4f) {
					SearchAndDestroy.IsRangedOverride = false;
				} else {
					SearchAndDestroy.IsRangedOverride = true;
				}
			} else {
				SearchAndDestroy.IsRangedOverride = true;
			}
		}
	}
	
	
	protected override void RunDeathAction() {
		base.RunDeathAction();
		
		ParticleSystem pSys;
		// Requires a child named "Witchflies"; its particles are stopped after the base death
		// action runs.
		pSys = CharacterTrans.transform.Find("Witchflies").GetComponent<ParticleSystem>();
		pSys.Stop();
	}
}
