using UnityEngine;




public class ItemKey : ItemPickup
{
	//---------------------------------
	// Properties
	//---------------------------------

	[SerializeField] GameObject Trigger;
	[SerializeField] Light      Light;




	//---------------------------------
	// Sharp functions
	//---------------------------------

	protected override void OnCollect ()
	{
		// Play sound
		Stage.SoundPlayer.PlaySound (SoundIdentifier.ENV_Key);

		// Start the trigger
		Trigger.SetActive (true);

		// Destroy the light
		Destroy (Light.gameObject);
	}
}
