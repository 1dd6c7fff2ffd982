/// <summary>
/// A Hound with 300 HP, double ice damage, neutral melee and fire damage, and a 3 s ranged
/// cooldown.
/// </summary>
public class PlagueHound : Hound
{
	public override int HPMax { get { return 300; } }

	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	public override float FireDamageMultiplier { get { return 1.0f; } }
	public override float IceDamageMultiplier { get { return 2.0f; } }

	public override float RangedAttackCooldown { get { return 3f; } }
}
