/*
 * A bone enemy that keeps Enemy's shared behaviour and only sets its stats, sounds and actions.
 * When damage wears it down it runs SkellyBurstAL, at most twice. BurstFinished then restarts the
 * search-and-destroy action.
 */
using UnityEngine;

public class RedSkellyess : Enemy
{
	/// <summary>
	/// Movement tuning read by the shared Enemy and Character code.
	/// </summary>
	public override int HPMax { get { return 300; } }
	public override float GspMax { get { return 0.75f; } } // larger: faster
	public override float Acc { get { return 5.0f; } } // larger: more responsive
	public override float Dec { get { return 10.0f; } } // larger: more responsive
	public override float Air { get { return 10.0f; } } // larger: more responsive
	public override float Frc { get { return 6f; } }

	public override float CollisionWidth { get { return 0.15f; } }
	public override float CollisionUpper { get { return 0.6f; } }
	public override float CollisionLower { get { return 0.0f; } }

	public override float AttackRange { get { return 0.6f; } }
	public override float AttackCooldown { get { return 1.5f; } }

	public override float PlayerTrackingRange { get { return 4f; } }
	public override float ActivationRange { get { return 6.5f; } }

	/// <summary>
	/// It cannot be decapitated, and it appears without a spawn animation.
	/// </summary>
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0.4f; } }
	public override float KnockbackMultiplier { get { return 0.9f; } }
	protected override float StunThreshold { get { return 60f; } }
	protected override int StaggerThreshold { get { return 2; } }

	public override SoundIdentifier AttackSound { get { return SoundIdentifier.E_RedSkeleton_AttackSwish; } }
	protected override SoundIdentifier HelloSound { get { return SoundIdentifier.E_RedSkeleton_Hello; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_RedSkeleton_Death; } }

	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	/// <summary>
	/// Fire does half damage and ice does double.
	/// </summary>
	public override float FireDamageMultiplier { get { return 0.5f; } }
	public override float IceDamageMultiplier { get { return 2.0f; } }

	public override ImpactType ImpactType { get { return ImpactType.BONE; } }

	protected override int ManaReturn { get { return 20; } }

	/// <summary>
	/// Counts the bursts done so far: 0, 1 or 2. Nothing shown here resets it.
	/// </summary>
	private int BurstCount { get; set; }

	private ActionLogic SkellyBurst { get; set; }

	//=========================================================================================================================================
	// SET UP / SHUT DOWN
	//=========================================================================================================================================

	protected override void SetupActions()
	{
		// The order of this list must match EnemyActionOrder, because actions are looked up as
		// Actions[(int)EnemyActionOrder.X]. SkellyBurst is added last and is also kept in its own
		// field for direct use.
		Actions = new System.Collections.Generic.List<ActionLogic>();
		Actions.Add(gameObject.AddComponent<EnemySpawnAL>());
		Actions.Add(gameObject.AddComponent<EnemyAttackAL>());
		Actions.Add(gameObject.AddComponent<EnemySearchAndDestroyAL>());
		Actions.Add(gameObject.AddComponent<EnemyStunAL>());
		Actions.Add(gameObject.AddComponent<EnemyDeathAL>());
		Actions.Add(gameObject.AddComponent<EnemyStaggerAL>());

		SkellyBurst = gameObject.AddComponent<SkellyBurstAL>();
		Actions.Add(SkellyBurst);
		InitiateActions();
	}

	//=========================================================================================================================================
	// BURST
	//=========================================================================================================================================

	// Called by the burst once its bone blast is over
	public void BurstFinished()
	{
		// Puts it back into its normal hunting behaviour once the burst's blast ends.
		Actions[(int)EnemyActionOrder.SEARCH_AND_DESTROY].RunAction();
	}

	// Bursts when worn down: once below 60% HP, once more below 22%
	protected override void TakeDamage()
	{
		base.TakeDamage();

		// A killing blow never starts a burst, and after two bursts this whole check is skipped.
		if (HP > 0 && BurstCount < 2)
		{
			// The float cast avoids integer division, which would give 0 for any HP below the
			// maximum. For example, 180 HP gives 180 / 300 = 0.6, which triggers the first burst.
			float HPDecimal = (float)HP / HPMax;

			if (BurstCount == 0)
			{
				// The burst waits while it is attacking or stunned. The check runs again only on
				// the next hit, so the threshold is tested again then.
				if (HPDecimal <= 0.6f && !Actions[(int)EnemyActionOrder.ATTACK].IsActive && !Actions[(int)EnemyActionOrder.STUN].IsActive)
				{
					SkellyBurst.RunAction();
					BurstCount = 1;
				}
			}
			else if (BurstCount == 1)
			{
				// 66 HP gives 0.22. This also waits for the first burst to end. A single hit that
				// falls from above 60% to below 22% fires only the first burst, and the second
				// needs a later hit.
				if (HPDecimal <= 0.22f && !Actions[(int)EnemyActionOrder.ATTACK].IsActive && !Actions[(int)EnemyActionOrder.STUN].IsActive && !SkellyBurst.IsActive)
				{
					SkellyBurst.RunAction();
					BurstCount = 2;
				}
			}
		}
	}
}
