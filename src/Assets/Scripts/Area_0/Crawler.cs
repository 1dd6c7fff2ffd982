/*
 * Configures a reckless enemy with 20 HP that cannot be decapitated and has no spawn animation. It
 * uses equal acceleration, deceleration, air and friction values of 5, and a short 0.3 stun. It
 * takes double fire damage and borrows the LakeHorror death and attack sounds.
 */
using UnityEngine;

public class Crawler : Enemy
{

	// properties
	public override int HPMax { get { return 20; } }
	public override float GspMax { get { return 0.55f; } }
	public override float JumpForce { get { return 3.7f; } }
	public override float Acc { get { return 5f; } }
	public override float Dec { get { return 5f; } }
	public override float Air { get { return 5f; } }
	public override float Frc { get { return 5f; } }
	public override float CollisionWidth { get { return 0.085f; } }
	public override float CollisionUpper { get { return .1f; } }
	public override float CollisionLower { get { return .0f; } }
	public override float AttackRange { get { return 0.4f; } }
	public override float AttackCooldown { get { return 0.4f; } }
	public override float PlayerTrackingRange { get { return 5f; } }
	public override float ActivationRange { get { return 7f; } }
	/// <summary>
	/// Decapable and HasSpawnAnimation both return false, so whatever the base Enemy gates on these
	/// flags stays off for this enemy.
	/// </summary>
	protected override bool Decapable { get { return false; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunDuration { get { return 0.3f; } }
	protected override int ManaReturn { get { return 6; } }
	public override bool IsReckless { get { return true; } }
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_LakeHorror_Death; } }	
	/// <summary>
	/// Hesitation frequency is drawn between 2 and 6 and duration between 0.75 and 2, in whatever
	/// units the base Enemy uses.
	/// </summary>
	public override float HesitationFrequencyMin { get { return 2f; } }
	public override float HesitationFrequencyMax { get { return 6f; } }
	public override float HesitationDurationMin { get { return 0.75f; } }
	public override float HesitationDurationMax { get { return 2f; } }
	/// <summary>
	/// A multiplier of 1 leaves melee and ice damage unchanged, while fire at 2 doubles it: for
	/// example, a fire hit of 5 becomes 10.
	/// </summary>
	public override float MeleeDamageMultiplier { get { return 1f; } }
	public override float FireDamageMultiplier { get { return 2f; } }
	public override float IceDamageMultiplier { get { return 1f; } }

	// anim control 
	public override void AE_PlayAttackSound ()
	{
		// Uses the same LakeHorror sound family as DeathSound and plays it at this enemy's
		// Position.
		SoundPlayer.PlaySoundDistance (SoundIdentifier.E_LakeHorror_Attack, Position);
	}
}
