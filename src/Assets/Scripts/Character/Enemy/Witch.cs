/*
 * A ground enemy with 90 HP that can be decapitated and stunned, takes double fire damage and
 * about a third of ice damage. Enemy reads all of these tuning values through the overridden
 * properties. The only behaviour this class adds is playing the witch's own attack sound at its
 * position.
 */
using UnityEngine;

public class Witch : Enemy {
	public override int HPMax { get { return 90; } }

	public override float GspMax { get { return 0.4f; } }
	public override float JumpForce { get { return 3.7f; } }

	public override float Acc { get { return 5.0f; } }
	public override float Dec { get { return 10.0f; } }
	public override float Air { get { return 10; } }
	public override float Frc { get { return 6; } }

	public override float CollisionWidth { get { return 0.11f; } }
	public override float CollisionUpper { get { return 0.35f; } }
	public override float CollisionLower { get { return 0.00f; } }

	/// <summary>
	/// It must close to within 0.5 to attack, after it starts tracking the player at 4.0 and
	/// activates at 5.0.
	/// </summary>
	public override float AttackRange { get { return 0.5f; } }
	public override float AttackCooldown { get { return 1.0f; } }

	public override float PlayerTrackingRange { get { return 4.0f; } }
	public override float ActivationRange { get { return 5.0f; } }
	protected override bool Decapable { get { return true; } }
	protected override bool HasSpawnAnimation { get { return false; } }
	protected override float StunThreshold { get { return 25f; } }
	protected override float StunDuration { get { return 0.35f; } }
	public override Vector2 DecapForce { get { return new Vector2(-18, 18); } }
	//Audio
	public override SoundIdentifier DeathSound { get { return SoundIdentifier.E_Witch_Death; } }
	public override SoundIdentifier DecapSound { get { return SoundIdentifier.I_Impact_Squishy; } }
	//Resistances
	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	/// <summary>
	/// With these multipliers, a 10-point hit becomes 20 from fire, 3.5 from ice and stays 10 from
	/// melee.
	/// </summary>
	public override float FireDamageMultiplier { get { return 2.0f; } }
	public override float IceDamageMultiplier { get { return 0.35f; } }


	/// <summary>
	/// Hesitation is bounded by two min/max pairs: frequency 2 to 6, and duration 0.75 to 2.0.
	/// </summary>
	public override float HesitationFrequencyMin { get { return 2.0f; } }
	public override float HesitationFrequencyMax { get { return 6.0f; } }

	public override float HesitationDurationMin { get { return 0.75f; } }
	public override float HesitationDurationMax { get { return 2.00f; } }
	
	
	
	/// <summary>
	/// Plays the witch attack sound with distance from Position, instead of a sound taken from an
	/// AttackSound override.
	/// </summary>
	public override void AE_PlayAttackSound() {
		SoundPlayer.PlaySoundDistance(SoundIdentifier.E_Witch_Attack, Position);
	}
}
