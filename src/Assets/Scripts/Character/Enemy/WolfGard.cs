/*
 * Builds a wolf-guard enemy that uses a melee attack up close and throws bombs from range. Each
 * frame UpdateNonFixed sets the search action's ranged flag from the player's horizontal distance,
 * and Attack reads that flag. BombsSpawned goes up when a bomb is spawned and down through
 * BombDetonated, which caps how many bombs can be out at once. Attack and AE_AttackFinished fetch
 * the melee and search actions by list position, so the order that SetupActions adds them in is
 * part of the contract. On death the wolf guard plays a cry and unlocks an achievement if a trap
 * killed it.
 */
using UnityEngine;

public class WolfGard : Enemy {
	/// <summary>
	/// Once BombsSpawned reaches this value, Attack skips the magic action until a bomb calls
	/// BombDetonated.
	/// </summary>
	private const int BombsLimit = 2;


	public override int HPMax { get { return 350; } }

	public override float GspMax { get { return 0.5f; } }

	public override float Acc { get { return 5.0f; } }
	public override float Dec { get { return 10.0f; } }
	public override float Air { get { return 10; } }
	public override float Frc { get { return 6; } }

	public override float CollisionWidth { get { return 0.13f; } }
	public override float CollisionUpper { get { return 0.375f; } }
	public override float CollisionLower { get { return 0.00f; } }

	public override float AttackRange { get { return 0.7f; } }
	public override float AttackCooldown { get { return 1.0f; } }
	public override float RangedAttackCooldown { get { return 2.15f; } }

	public override float PlayerTrackingRange { get { return 4.25f; } }
	public override float ActivationRange { get { return 6.0f; } }
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0.35f; } }
	//Resistances
	public override float KnockbackMultiplier { get { return 0.9f; } }

	protected override float StunThreshold { get { return 65f; } }
	protected override int StaggerThreshold { get { return 3; } }
	//Audio
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Wolfgard_Death; } }
	protected override SoundIdentifier HelloSound { get { return SoundIdentifier.E_Wolfgard_Hello; } }
	//Damage Multipliers
	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	public override float FireDamageMultiplier { get { return 0.75f; } }
	public override float IceDamageMultiplier { get { return 2.0f; } }

	public override float HesitationFrequencyMin { get { return 2.0f; } }
	public override float HesitationFrequencyMax { get { return 6.0f; } }
	
	public override float HesitationDurationMin { get { return 0.75f; } }
	public override float HesitationDurationMax { get { return 2.00f; } }

	//Ranged Values
	public override float RangeMin { get { return 1.9f; } }
	public override float RangeMax { get { return 2.2f; } }

	protected override int ManaReturn { get { return 18; } }

	[SerializeField] protected GameObject BombObj;

	private EnemySearchAndDestroyAL SearchAndDestroy { get; set; } //Referenced frequently
	private WolfGardMagicAL WolfGardMagic { get; set; }

	private float ActionCounter { get; set; }
	private float ActionLimit { get; set; }

	private int BombsSpawned { get; set; }


	//Initiation
	public override void Initiate() {
		base.Initiate();

		// SearchAndDestroy must already be assigned when this runs, or setting the flag fails.
		SetActionLimit();
		
		SearchAndDestroy.IsRangedOverride = true;
	}

	public override void AE_PlayAttackSound() {
		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_RedSkeleton_AttackSwish, Position);
	}
	
	/// <summary>
	/// soundValue is ignored; every call plays the same attack sound.
	/// </summary>
	public override void AE_PlaySound(int soundValue) {
		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Wolfgard_Attack, Position);
	}

	//Action Setup
	protected override void SetupActions() {
		Actions = new System.Collections.Generic.List<ActionLogic>();
		Actions.Add(gameObject.AddComponent<EnemySpawnAL>());
		// Attack and AE_AttackFinished read this entry as Actions[1] and the search action as
		// Actions[2]. Inserting or reordering entries above them would make those calls run the
		// wrong actions.
		Actions.Add(gameObject.AddComponent<EnemyAttackAL>());

		// Search and Destroy will query the AI to determine which of the below actions will be used
		SearchAndDestroy = gameObject.AddComponent<EnemySearchAndDestroyAL>();
		Actions.Add(SearchAndDestroy);
		
		Actions.Add(gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add(gameObject.AddComponent<EnemyStaggerAL>());

		WolfGardMagic = gameObject.AddComponent<WolfGardMagicAL>();
		Actions.Add(WolfGardMagic);

		InitiateActions();
	}
	
	//Action Settings
	public override void Attack() {
		if(SearchAndDestroy.IsRangedOverride == false) {
			ActionLogic attackAction;
			attackAction = Actions[1];
			attackAction.RunAction();
		} else {
			// With two bombs out, a ranged Attack does nothing at all; no melee fallback runs.
			if(BombsSpawned < BombsLimit) {
				WolfGardMagic.RunAction();
			}
		}
	}


	
	public override void AE_AttackFinished() {
		ActionLogic attackAction;
		attackAction = Actions[1];
		
		// Only one action is cancelled, with melee checked first, and search-and-destroy then
		// resumes either way.
		if(attackAction.IsActive) {
			attackAction.CancelAction();
		} else if(WolfGardMagic.IsActive) {
			WolfGardMagic.CancelAction();
		}


		ActionLogic searchAndDestroyAction;
		searchAndDestroyAction = Actions[2];
		searchAndDestroyAction.RunAction();
	}



	public override void AE_SpawnProjectile() {
		Vector2 spawnPosition;
		// The bomb appears 0.5 units ahead in the facing direction at the same height; for
		// example, facing -1 at x = 4 puts it at x = 3.5.
		spawnPosition = Position + Vector2.right * (CharacterAnimation.FacingDir * 0.50f);
		
		GameObject bombObject;
		bombObject = Instantiate(BombObj);
		bombObject.transform.position = spawnPosition;
		
		WolfGardBomb bomb;
		bomb = bombObject.GetComponent<WolfGardBomb>();
		// The bomb is handed this wolf guard, which can then receive BombDetonated and free up a
		// slot.
		bomb.Initiate(Stage, this);

		BombsSpawned ++;
	}

	
	//UPDATES
	public override void UpdateNonFixed() {
		base.UpdateNonFixed();

		float distanceToPlayer;
		distanceToPlayer = GetXDistanceToPlayer();
		
		// Unlike the witch, this check runs whether or not the enemy is active: under 1.6 units of
		// horizontal distance it uses melee, otherwise bombs.
		if(distanceToPlayer < 1.6f) {
			SearchAndDestroy.IsRangedOverride = false;
		} else {
			SearchAndDestroy.IsRangedOverride = true;
		}
	}

	private void SetActionLimit() {
		ActionCounter = 0.0f;
		// Resets the counter and draws a limit between 1 and 3 seconds; in this class it is called
		// only from Initiate.
		ActionLimit = Random.Range(1.0f, 3.0f);
	}
	
	//Bomb
	public void BombDetonated() {
		BombsSpawned --;
	}

	protected override void SpecialDamageCoinDeath(DamageCoinData damageCoinData) {
		base.SpecialDamageCoinDeath(damageCoinData);
		
		// The achievement unlocks only when the killing damage came from a trap.
		if(damageCoinData.IsTrap == true) {
			Stage.AchievementManager.UnlockAchievement(AchievementType.WOLF_GUARD_CRUSHED);
		}
	}

	protected override void RunDeathAction() {
		// The cry plays before the base death action runs.
		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Wolfgard_DeathCry, Position);
		
		base.RunDeathAction();
	}
}
