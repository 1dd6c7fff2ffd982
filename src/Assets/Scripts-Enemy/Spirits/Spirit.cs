/*
 * Tunes the base Enemy into a light, slow spirit entirely through fixed constant overrides, with
 * no logic of its own. Its ranges nest from short to long (attack 0.65, tracking 4.5, activation
 * 6.5), and it has no decapitation and no spawn animation.
 */
using UnityEngine;

public class Spirit : Enemy 
{
	public override float GspMax { get { return 0.6f; } }
	public override float Acc { get { return 5.0f; } }
	public override float Dec { get { return 10.0f; } }
	public override float Air { get { return 10.0f; } }
	public override float Frc { get { return 6.0f; } }

	public override float CollisionWidth { get { return 0.15f; } }
	public override float CollisionUpper { get { return 0.6f; } }
	public override float CollisionLower { get { return 0.0f; } }

	/// <summary>
	/// Any change should keep AttackRange below PlayerTrackingRange and ActivationRange, so the
	/// order of the three ranges stays the same.
	/// </summary>
	public override float AttackRange { get { return 0.65f; } }
	public override float AttackCooldown { get { return 1.5f; } }

	public override float PlayerTrackingRange { get { return 4.5f; } }
	public override float ActivationRange { get { return 6.5f; } }

	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0.4f; } }
	protected override float StunThreshold { get { return 60f; } }
	public override float KnockbackMultiplier { get { return 0.8f; } }

	public override SoundIdentifier AttackSound { get { return SoundIdentifier.E_WoodSpirit_Attack; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_WoodSpirit_Death; } }

	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	/// <summary>
	/// Fire is weighted at twice melee and ice at three quarters of it.
	/// </summary>
	public override float FireDamageMultiplier { get { return 2.0f; } }
	public override float IceDamageMultiplier { get { return 0.75f; } }
}
