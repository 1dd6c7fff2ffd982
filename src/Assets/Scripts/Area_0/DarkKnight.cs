/*
 * Configures a reckless, slow-accelerating enemy with only 2 HP that cannot be stunned. It reuses
 * the SkeletonWarrior attack and Ghost death sounds and reports a SPIRIT impact type. Whatever its
 * movement, it always plays the Idle animation.
 */
using UnityEngine;

public class DarkKnight : Enemy
{
	
	// properties
	public override int HPMax { get { return 2; } }
	public override float GspMax { get { return 0.65f; } }
	public override float Acc { get { return 0.5f; } }
	public override float Dec { get { return 0.75f; } }
	public override float Air { get { return 0.75f; } }
	public override float CollisionWidth { get { return 0.12f; } }
	public override float CollisionUpper { get { return .5f; } }
	public override float CollisionLower { get { return .0f; } }
	public override float AttackRange { get { return 0.4f; } }
	public override float AttackCooldown { get { return 0.5f; } }
	public override float PlayerTrackingRange { get { return 5f; } }
	public override float ActivationRange { get { return 7f; } }
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0f; } }
	/// <summary>
	/// Pairs a zero StunDuration with a StunThreshold of positive infinity; no finite damage value
	/// can exceed positive infinity.
	/// </summary>
	protected override float StunThreshold { get { return float.PositiveInfinity; } }
	protected override int ManaReturn { get { return 12; } }
	public override bool IsReckless { get { return true; } }
	public override SoundIdentifier AttackSound { get { return SoundIdentifier.E_SkeletonWarrior_Attack; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Ghost_Death; } }
	public override ImpactType ImpactType { get { return ImpactType.SPIRIT; } }

	// anim control
	public override void UpdateStandardAnimations ()
	{
		// Replaces the standard animation update so that it plays Idle unconditionally every time
		// it runs.
		PlayAnim ("Idle");
	}
}
