/*
 * A melee enemy that burrows at intervals while it chases. UpdateActions adds frame time while
 * SearchAndDestroy is active with ACTIVE tracking and the enemy is grounded. Once a random limit
 * of 3.5 to 5 s is reached while it is off any connected platform, it runs TyrantBurrowAL and
 * draws a new limit. The AE_BurrowUpFinished callback hands the end of the burrow back to
 * BurrowAL. Grounded, InputDir and IsBackingOff choose the Idle, Walk, Back Off and Spin
 * animations.
 */
using UnityEngine;

public class LakeHorrorTyrant : Enemy
{
	public GameObject BurrowPTFX;
    public GameObject PreBurstPTFX;
    public GameObject BurstPFTX;

	public override int HPMax { get { return 460; } }
	public override float GspMax { get { return 0.5f; } } // larger: faster
	public override float Acc { get { return 5.0f; } } // larger: more responsive
	public override float Dec { get { return 10.0f; } } // larger: more responsive
	public override float Air { get { return 10f; } } // larger: more responsive
	public override float Frc { get { return 6f; } }
	public override float JumpForce { get { return 3.8f; } }
	public override float Grav { get { return 7f; } }

	public override float CollisionWidth { get { return 0.16f; } }
	public override float CollisionUpper { get { return 0.45f; } }
	public override float CollisionLower { get { return 0f; } }

	public override float AttackRange { get { return 0.8f; } }
	public override float AttackCooldown { get { return 1f; } }

	public override float PlayerTrackingRange { get { return 3f; } }
	public override float ActivationRange { get { return 4f; } }
	
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }

	protected override float StunDuration { get { return 0.6f; } }
	public override float KnockbackMultiplier { get { return 0.85f; } }
	protected override float StunThreshold { get { return 65f; } }
	protected override int StaggerThreshold { get { return 2; } }

	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Tyrant_Death; } }
	public override SoundIdentifier DecapSound { get { return SoundIdentifier.E_Tyrant_Death; } }
	protected override SoundIdentifier HelloSound { get { return SoundIdentifier.E_Tyrant_Spawn; } }

	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	public override float FireDamageMultiplier { get { return 2.0f; } }
	public override float IceDamageMultiplier { get { return 0.75f; } }

	protected override int ManaReturn { get { return 26; } }

	/// <summary>
	/// Holds direct references to two action components that also sit in Actions, so UpdateActions
	/// and the callbacks can reach them without indexing.
	/// </summary>
	private EnemySearchAndDestroyAL SearchAndDestroy { get; set; }
	private TyrantBurrowAL BurrowAL { get; set; }
	/// <summary>
	/// Counts the seconds of qualifying chase toward ActionLimit. It pauses rather than resets
	/// whenever the conditions in UpdateActions fail.
	/// </summary>
	private float ActionCounter { get; set; }
	private float ActionLimit { get; set; }

	//=========================================================================================================================================
	// SET UP / SHUT DOWN
	//=========================================================================================================================================

	public override void Initiate()
	{
		base.Initiate();

		// Draws the first burrow interval once base.Initiate has run.
		SetActionLimit();
	}

	protected override void SetupActions()
	{
		Actions = new System.Collections.Generic.List<ActionLogic>();
		Actions.Add(base.gameObject.AddComponent<EnemySpawnAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyAttackAL>());
		// Stores the instance before adding it, so the property and the list slot hold the same
		// component.
		SearchAndDestroy = base.gameObject.AddComponent<EnemySearchAndDestroyAL>();
		Actions.Add(SearchAndDestroy);
		Actions.Add(base.gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add(base.gameObject.AddComponent<EnemyStaggerAL>());
		BurrowAL = base.gameObject.AddComponent<TyrantBurrowAL>();
		// BurrowAL becomes a seventh slot after the six shared ones.
		Actions.Add(BurrowAL);
		InitiateActions();
	}

	//=========================================================================================================================================
	// GRAPHICS
	//=========================================================================================================================================

	public override void UpdateStandardAnimations()
	{
		// In the air, Spin always plays. On the ground, an InputDir of 0 means Idle; otherwise
		// IsBackingOff picks Back Off over Walk.
		if (Grounded)
		{
			if (InputDir == 0)
				PlayAnim("Idle");
			else
			{
				if (!IsBackingOff)
					PlayAnim("Walk");
				else
					PlayAnim("Back Off");
			}
		}
		else
			PlayAnim("Spin");
	}

	//=========================================================================================================================================
	// CALLBACKS
	//=========================================================================================================================================

	public override void AE_PlayAttackSound()
    {
		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Tyrant_Attack, Position);
    }

	public override void AE_BurrowUpFinished()
	{
		// Forwards the end of the burrow-up animation to BurrowAL.
		BurrowAL.BurrowFinished();
	}

	//=========================================================================================================================================
	// UPDATES
	//=========================================================================================================================================

	public override void UpdateNonFixed()
	{
		// Runs the burrow timing before base.UpdateNonFixed in each frame.
		UpdateActions();
		base.UpdateNonFixed();
	}

	//=========================================================================================================================================
	// ACTIONS
	//=========================================================================================================================================
	
	public void RunSearchAndDestroy()
	{
		SearchAndDestroy.RunAction();
	}

	private void SetActionLimit()
	{
		// Random.Range with floats includes both ends, so the interval can be anything from 3.5 to
		// 5 seconds.
		ActionLimit = Random.Range(3.5f, 5f);
	}

	private void UpdateActions()
	{
		// Time only counts during an active, grounded chase. For example, with an ActionLimit of
		// 4.2, 3 s of chase, then a jump, then 1.2 s more of grounded chase triggers the burrow,
		// because the counter is not cleared in between.
		if (SearchAndDestroy.IsActive && SearchAndDestroy.TrackingLevel == TrackingLevelType.ACTIVE && Grounded)
		{
			ActionCounter += Time.deltaTime;
			// If the limit is passed while the tyrant rides a platform, the counter keeps growing,
			// and the burrow fires on the first qualifying frame off the platform.
			if (ActionCounter >= ActionLimit && ConnectedPlatform == null) // NOTE: has weird bugs if it platform runs adjacent to the ground - luckily that isn't an issue
			{
				BurrowAL.RunAction();
				SetActionLimit();
				ActionCounter = 0f;
			}
		}
	}
}
