/*
 * Defines a ghost enemy that holds a standoff distance from the player, then charges at it with a
 * speed boost and a coloured sprite trail. Each frame UpdateActions times how long the player
 * stays close and visible, runs the teleport action once a random limit passes, and caps any
 * charge at 4.5 seconds. RunAtPlayer starts a charge. CancelRun ends it after the second finished
 * attack or at the time cap, restoring speed and the ranged override and rolling a fresh limit.
 * ActionCounter is shared by both timers and is zeroed only through SetActionLimit.
 */
using UnityEngine;

public class GhostChild : Enemy
{
	public override int HPMax { get { return 50; } }
	public override float GspMax { get { return 0.425f; } } // larger: faster
	public override float Acc { get { return 5.0f; } } // larger: more responsive
	public override float Dec { get { return 8.0f; } } // larger: more responsive
	public override float Air { get { return 5.0f; } } // larger: more responsive
	public override float Frc { get { return 2.0f; } }

	public override float CollisionWidth { get { return 0.1f; } }
	public override float CollisionUpper { get { return 0.24f; } }
	public override float CollisionLower { get { return 0.0f; } }

	public override float AttackRange { get { return 0.4f; } }
    public override float AttackCooldown { get { return 0f; } }

	public override float PlayerTrackingRange { get { return 5f; } }
	public override float ActivationRange { get { return 7.0f; } }

	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }

	protected override float StunDuration { get { return 0f; } }
	protected override float StunThreshold { get { return Mathf.Infinity; } }
	public override bool IsReckless { get { return false; } }

	public override SoundIdentifier AttackSound { get { return SoundIdentifier.E_SkeletonWarrior_Attack; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Ghost_Death; } }

	public override ImpactType ImpactType { get { return ImpactType.SPIRIT; } }

	public override float MeleeDamageMultiplier { get { return 2.0f; } }
	public override float FireDamageMultiplier { get { return 0.5f; } }
	public override float IceDamageMultiplier { get { return 0.5f; } }
	public override float MagicDamageMultiplier { get { return 0.5f; } }

	public override bool CanTriggerTraps { get { return false; } }

	public override bool AlwaysMoving { get { return true; } }

	public override bool HasRangedAttack { get { return false; } }
	/// <summary>
	/// Marked ranged with a 1.9 to 2.5 band even though HasRangedAttack is false; RunAtPlayer
	/// clears SearchAndDestroy.IsRangedOverride for a charge and CancelRun sets it back.
	/// </summary>
	public override bool IsRanged { get { return true; } }
	public override float RangeMin { get { return 1.9f; } }
	public override float RangeMax { get { return 2.5f; } }

	private EnemySearchAndDestroyAL SearchAndDestroy { get; set; }
	private GhostGirlTeleportAL TeleportAL { get; set; }

	protected override int ManaReturn { get { return 12; } }

	/// <summary>
	/// Because this is declared with new, it hides the base member, so code in Enemy that reads
	/// IsRunning still sees the base value, not this one.
	/// </summary>
	private new bool IsRunning { get; set; } // to override Enemy.cs's unused flag
	private Color TrailColourStart { get; set; }
	private Color TrailColourEnd { get; set; }
	/// <summary>
	/// Seconds counted toward either the teleport limit or the 4.5 second run cap, depending on
	/// whether she is charging.
	/// </summary>
	private float ActionCounter { get; set; }
	private float ActionLimit { get; set; }

	//=========================================================================================================================================
	// SET UP / SHUT DOWN
	//=========================================================================================================================================

	public override void Initiate()
	{
		base.Initiate();

		// Both colours are half transparent blues, used only when RunAtPlayer starts the trail.
		TrailColourStart = new Color(0.1f, 0.4f, 0.7f, 0.5f);
		TrailColourEnd = new Color(0.05f, 0.25f, 0.7f, 0.5f);

		// The trail must exist before RunAtPlayer, CancelRun or RunDeathAction start or stop it.
		CharacterAnimation.SpriteFX.AddSpriteTrail();

		// Gives the first teleport timer its random limit and a zeroed counter.
		SetActionLimit();
	}

	public override void UpdateStandardAnimations()
	{
		// With no input direction she still shows Walk, so she never shows an idle pose, in line
		// with AlwaysMoving.
		if (InputDir == 0)
			PlayAnim("Walk");
		else
		{
			if (!IsBackingOff)
			{
				if (!IsRunning)
					PlayAnim("Walk");
				else
					PlayAnim("Run");
			}
			else
				PlayAnim("Back Off");
		}
	}

	protected override void SetupActions()
	{
		Actions = new System.Collections.Generic.List<ActionLogic>();
		Actions.Add(base.gameObject.AddComponent<EnemySpawnAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyAttackAL>());
		// The search and teleport actions are also kept in fields because UpdateActions,
		// RunAtPlayer and CancelRun call them directly, which needs SetupActions to have run
		// first.
		SearchAndDestroy = base.gameObject.AddComponent<EnemySearchAndDestroyAL>();
		Actions.Add(SearchAndDestroy);
		Actions.Add(base.gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyStaggerAL>());
		TeleportAL = base.gameObject.AddComponent<GhostGirlTeleportAL>();
		Actions.Add(TeleportAL);
		InitiateActions();
	}

	protected override void RunDeathAction()
	{
		base.RunDeathAction();

		// The trail is stopped and the sprite hidden at once, and the object is destroyed 4
		// seconds later.
		CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
		CharacterAnimation.SpriteFX.IsVisible = false;
		CharacterAnimation.PlayAnim("Walk"); // NOTE: looks kind of silly, but whatever - that's a ghost for you

		DeactivateColliders();
		Destroy(gameObject, 4f);
	}

	//=========================================================================================================================================
	// CALLBACKS
	//=========================================================================================================================================

	public override void Attack() // NOTE: bypasses Enemy.cs's Shoot() function, since it isn't ranged
	{
		base.Attack();

		// Counts attacks since the last CancelRun; AE_AttackFinished ends the charge when this
		// reaches 2.
		AttackCount += 1;
	}

	public override void AE_AttackFinished() // called at anim end
	{
		// The second finished attack ends the charge and resets AttackCount to 0; since Attack
		// counts every attack, this also happens outside a charge.
		if (AttackCount == 2)
			CancelRun();

		base.AE_AttackFinished();
	}

	//=========================================================================================================================================
	// UPDATES
	//=========================================================================================================================================

	public override void UpdateNonFixed()
	{
		base.UpdateNonFixed();

		UpdateActions();
	}

	private void SetActionLimit()
	{
		// A new limit between 0.9 and 1.5 seconds makes the teleport delay vary; with a limit of
		// 1.2 she teleports after 1.2 seconds of the player staying in the window.
		ActionLimit = UnityEngine.Random.Range(0.9f, 1.5f);
		ActionCounter = 0f;
	}

	private void UpdateActions()
	{
		// Teleport timing runs only while the search action is active, she can see the player and
		// she is not charging; leaving the 2 by 0.6 window pauses the counter without resetting
		// it.
		if (SearchAndDestroy.IsActive && SearchAndDestroy.CanSeePlayer && !IsRunning) // so she doesn't teleport all the time
		{
			float xDist = GetXDistanceToPlayer();
			float yDist = GetYDistanceToPlayer();
			if (xDist < 2f && yDist < 0.6f)
			{
				ActionCounter += Time.deltaTime;
				// The counter is not reset here, so it stays at or above the limit until CancelRun
				// calls SetActionLimit.
				if (ActionCounter >= ActionLimit)
					TeleportAL.RunAction();
			}
		}

		if (IsRunning) // so she doesn't run forever if the player is too hard to reach
		{
			// RunAtPlayer does not zero ActionCounter, so the cap includes time counted before the
			// charge: if the counter stood at 1.2, the run ends after another 3.3 seconds.
			ActionCounter += Time.deltaTime;
			if (ActionCounter >= 4.5f)
				CancelRun();
		}
	}

	//=========================================================================================================================================
	// AI
	//=========================================================================================================================================

	private int AttackCount;

	private void CancelRun()
	{
		// Undoes what RunAtPlayer sets, apart from the active colliders, and rolls a new teleport
		// limit with a zeroed counter so the next approach is timed from scratch.
		AttackCount = 0;

		SearchAndDestroy.IsRangedOverride = true;
		SetActionLimit();
		IsRunning = false;
		GspMultiplier = 1.0f;

		CharacterAnimation.SpriteFX.SpriteTrail.StopTrail();
	}

	public void RunAtPlayer()
	{
		// NOTE: hitbox for this enemy is located between her legs, so no need to do anything differently to make her run right at the player

		IsRunning = true;
		// Cleared only for the duration of the charge; CancelRun sets it back to true.
		SearchAndDestroy.IsRangedOverride = false;

		ActivateColliders();
		// A multiplier of 3.65 against the 1.0 that CancelRun restores.
		GspMultiplier = 3.65f;

		CharacterAnimation.SpriteFX.SpriteTrail.StartTrail(1f, 0.3f, TrailColourStart, TrailColourEnd, Vector2.zero);
		// She finds the ground and faces the player before the search action runs, so the charge
		// begins in the player's direction.
		FindGround();
		FacePlayer();

		SearchAndDestroy.RunAction();
	}
}
