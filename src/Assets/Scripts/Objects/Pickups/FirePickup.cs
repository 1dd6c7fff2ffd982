/*
 * Turns the player's weapon into the fire sword when they touch this trigger. Start marks the
 * BoxCollider2D as a trigger, so contact reaches OnTriggerEnter2D. On player contact it disables
 * its collider, records and saves the fire sword on the first pickup only, switches the weapon,
 * spawns a timed effect and destroys itself.
 */
using UnityEngine;




[RequireComponent (typeof (BoxCollider2D))]
public class FirePickup : MonoBehaviour
{
	//---------------------------------
	// Properties
	//---------------------------------
	
	public GameObject PTFXPrefab;
	public float      PTFXLife;




	//---------------------------------
	// Initialisation
	//---------------------------------

	void DisableColliderComponent ()
	{
		BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D> ();
		colliderControl2D.enabled = false;
	}




	//---------------------------------
	// Helpers
	//---------------------------------
	
	void OnTriggerEnter2D (Collider2D collider)
	{		
		if (collider.gameObject.tag == "Player") {
			BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D> ();
			// The collider is disabled first, so overlaps before the object's deferred destruction
			// cannot run the pickup again.
			colliderControl2D.enabled = false;
			
			// Save game
			if (!CurrentGameData.HasFireSword) {
				// The flag is set before SaveGame so the saved data includes it. A repeat pickup
				// skips both the flag and the save.
				CurrentGameData.HasFireSword = true;
				GameObject.FindWithTag ("GameController").GetComponent<Stage> ().GameSaver.SaveGame ();
			}
			
			// Change player's weapon type to fire
			Player playerControl = collider.GetComponent<Player> ();
			playerControl.AttemptToSwitchWeapon (WeaponType.FIRE_SWORD);
			
			// Spawn fire
			if (PTFXPrefab != null) {
				GameObject fire = Instantiate (PTFXPrefab);
				fire.transform.position = gameObject.transform.position;
				// The effect is destroyed after PTFXLife seconds. It is not parented, so it
				// outlives the pickup.
				Destroy (fire, PTFXLife);
			}

			// Destroy object
			DestroyObject (gameObject);
		}
	}

	
	void Start ()
	{
		BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D> ();
		colliderControl2D.isTrigger = true;
	}
}
