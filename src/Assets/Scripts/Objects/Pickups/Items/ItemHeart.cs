/*
 * A heart pickup that, when collected, plays a sound and adds HP based on its HeartPower setting.
 */
using UnityEngine;




public class ItemHeart : ItemPickup
{
	//---------------------------------
	// Properties
	//---------------------------------

	// Power
	public HeartPower HeartPower;




	//---------------------------------
	// Sharp functions
	//---------------------------------

	protected override void OnCollect ()
	{
		// Play sound
		Stage.SoundPlayer.PlaySound (SoundIdentifier.ITEM_Heart);

		// Restore HP
		Stage.Player.AddHP (HPToRestore ());;
	}


	int HPToRestore ()
	{
		// Any HeartPower value outside the three listed cases falls to default and restores
		// nothing.
		switch (HeartPower) {
		case HeartPower.FULL:
			return 100;
		case HeartPower.MEDIUM:
			return 50;
		case HeartPower.WEAK:
			return 20;
		default:
			return 0;
		}
	}
}
