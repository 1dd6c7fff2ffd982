using UnityEngine;




public class ItemAngel : ItemPickup
{
	//---------------------------------
	// Properties
	//---------------------------------

	[SerializeField] GameObject Trigger;




	//---------------------------------
	// Sharp functions
	//---------------------------------

	protected override void OnCollect ()
	{
		// Play sound
		Stage.SoundPlayer.PlaySound (SoundIdentifier.ITEM_ManaHP);

		// Restore HP and MP
		Stage.Player.AddHP (1000);
		Stage.Player.AddMP (1000);

		// Start the trigger
		if (Trigger != null) {
			Trigger.SetActive (true);
		}
	}
}
