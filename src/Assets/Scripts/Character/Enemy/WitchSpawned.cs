/*
 * A weaker Witch with 70 HP instead of 90 that returns 6 mana, otherwise inheriting every Witch
 * value.
 */
using UnityEngine;

public class WitchSpawned : Witch {
	public override int HPMax { get { return 70; } }

	protected override int ManaReturn { get { return 6; } }
}
