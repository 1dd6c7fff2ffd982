/*
 * Restores HP and/or mana on player contact. Start makes the collider a trigger and caches the
 * stage's SoundPlayer. On player contact, OnTriggerEnter2D disables the collider, sends the scaled
 * amounts to the player, plays a sound chosen by PickupType, spawns an effect and destroys the
 * object.
 */
using UnityEngine;




[RequireComponent(typeof(BoxCollider2D))]
public class HealthMana : MonoBehaviour
{
	//---------------------------------
	// Properties
	//---------------------------------

	// Inspector
	public int Mana;
	/// <summary>
	/// HP and Mana are stored in units of ten; a value of 0 or less sends nothing.
	/// </summary>
	public int HP;
	public GameObject PTFXPrefab;
	public PickupType PickupType;


	// Sound player
	SoundPlayer SoundPlayer { get; set; }




	//---------------------------------
	// Initialisation
	//---------------------------------

	void DisableColliderComponent ()
	{
		BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D> ();
		colliderControl2D.enabled = false;
	}




	//---------------------------------
	// Interactivity
	//---------------------------------

	void OnTriggerEnter2D (Collider2D colliderControl2D)
	{
		if (colliderControl2D.gameObject.tag == "Player") {
			// Disable collider
			BoxCollider2D thisCollider = GetComponent<BoxCollider2D> ();
			thisCollider.enabled = false;
			
			// Send messages to player
			if (HP > 0) {
				// The value is multiplied by 10, so HP = 5 sends AddHP(50). SendMessage uses its
				// default options, which log an error if nothing on the player handles AddHP.
				colliderControl2D.gameObject.SendMessage ("AddHP", HP * 10);
			}
			if (Mana > 0) {
				colliderControl2D.gameObject.SendMessage ("AddMP", Mana * 10);
			}
			
			// Play pickup sound
			switch (PickupType) {
			// Only these three types play a sound; any other PickupType is silent.
			case PickupType.MegaArmour:
				SoundPlayer.PlaySound (SoundIdentifier.ITEM_ManaHP);
				break;
			case PickupType.Heart:
				SoundPlayer.PlaySound (SoundIdentifier.ITEM_Heart);
				break;
			case PickupType.ManaVial:
				SoundPlayer.PlaySound (SoundIdentifier.ITEM_Mana);
				break;
			}
			
			// Spawn pickup PTFX
			if (PTFXPrefab) {
				// Unlike the other pickups' effects, this one has no timed Destroy.
				GameObject itemPTFX = Instantiate (PTFXPrefab);
				itemPTFX.transform.position = gameObject.transform.position;
			}
			
			// Remove object
			DestroyObject (gameObject);
		}
	}


	void Start ()
	{
		BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D> ();
		colliderControl2D.isTrigger = true;

		// Initiate sound player
		SoundPlayer = GameObject.FindWithTag ("GameController").GetComponent<Stage> ().SoundPlayer;
	}
}
