/// <summary>
/// An Elly variant that takes twice fire damage and a fifth of ice damage, with a 1.2 s attack
/// cooldown. Its empty SpawnHeart means no heart pickup is spawned for it.
/// </summary>
public class IceElly : Elly
{
	public override float MeleeDamageMultiplier { get { return 1.0f; } }
	public override float FireDamageMultiplier { get { return 2.0f; } }
	public override float IceDamageMultiplier { get { return 0.2f; } }

	public override float AttackCooldown { get { return 1.2f; } }

	//=========================================================================================================================================
	// INTERNAL
	//=========================================================================================================================================

	protected override void SpawnHeart()
	{
		// NOTE: nothing happens (prevents pickup spawn from parent Elly class)
	}
}
