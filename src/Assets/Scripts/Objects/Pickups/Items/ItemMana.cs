using UnityEngine;




public class ItemMana : ItemPickup
{
	//---------------------------------
	// Sharp functions
	//---------------------------------

	protected override void OnCollect ()
	{
		// Play sound
		Stage.SoundPlayer.PlaySound (SoundIdentifier.ITEM_Mana);

		// Restore MP
		Stage.Player.AddMP (100);
	}
}
