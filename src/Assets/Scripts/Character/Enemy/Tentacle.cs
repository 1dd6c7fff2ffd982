/*
 * A stationary enemy that cannot be hurt: gravity, knockback and every damage multiplier are zero,
 * Stagger does nothing, and the only animation it requests is Idle. The class only supplies values
 * through overrides of Enemy's properties, so Enemy's own code decides how those values are used.
 */
using UnityEngine;

public class Tentacle : Enemy {
	public override int HPMax { get { return 99999; } } //Arbitrary large value. Tentacles are immortal

	public override float Grav { get { return 0.0f; } }
	public override float CollisionWidth { get { return 0.16f; } }
	public override float CollisionUpper { get { return 0.45f; } }
	public override float CollisionLower { get { return 0.00f; } }

	public override float AttackRange { get { return 1.3f; } }
	public override float AttackCooldown { get { return 1.0f; } }

	/// <summary>
	/// The ranges nest from inside out: it attacks within 1.3, tracks the player within 3.0 and
	/// activates within 4.0.
	/// </summary>
	public override float PlayerTrackingRange { get { return 3.0f; } }
	public override float ActivationRange { get { return 4.0f; } }
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	//Resistances
	public override float KnockbackMultiplier { get { return 0.0f; } }

	protected override float StunThreshold { get { return 99999; } } //Tentacles are immortal
	//Audio
	public override SoundIdentifier AttackSound { get { return SoundIdentifier.E_SkeletonWarrior_Attack; } }
	//Damage Multipliers
	public override float MeleeDamageMultiplier { get { return 0.0f; } }
	public override float FireDamageMultiplier { get { return 0.0f; } }
	public override float IceDamageMultiplier { get { return 0.0f; } }
	public override float MagicDamageMultiplier { get { return 0.0f; } }

	
	
	//Stagger - Stun Overrides
	public override void Stagger() { } //Immune to stagger		
		

	/// <summary>
	/// Ignores any movement or combat state and requests Idle on every update.
	/// </summary>
	public override void UpdateStandardAnimations() {
		PlayAnim("Idle");
	}
	
}
