/*
 * Collects a tower key on player contact. The trigger disables its collider, plays an optional
 * clip, spawns an optional effect that is destroyed after PTFXLife seconds, and destroys itself.
 * Start makes the collider a trigger.
 */
using UnityEngine;




[RequireComponent(typeof(BoxCollider2D))]
public class TowerKeyPickup : MonoBehaviour
{
	//---------------------------------
	// Properties
	//---------------------------------

	public GameObject PTFXPrefab;
	public float      PTFXLife;
	public AudioClip  audioClip;




	//---------------------------------
	// Initialisation
	//---------------------------------

	void DisableColliderComponent()
	{
		BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D>();
		colliderControl2D.enabled = false;
	}




	//---------------------------------
	// Helpers
	//---------------------------------

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Check if player interacted with
		if (collider.gameObject.tag == "Player")
		{
			BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D>();
			colliderControl2D.enabled = false;

			// Sound
			if (audioClip != null) 
			{
				// PlayClipAtPoint plays through a temporary audio object, so the sound continues
				// after this pickup is destroyed.
				AudioSource.PlayClipAtPoint(audioClip, transform.position);
			}
			// PTFX
			if(PTFXPrefab != null)
			{				
				GameObject fire= Instantiate(PTFXPrefab);
				fire.transform.position = gameObject.transform.position;
				Destroy(fire,PTFXLife);
			}
			
			DestroyObject(gameObject);			
		}
	}


	void Start ()
	{
		BoxCollider2D colliderControl2D = GetComponent<BoxCollider2D>();
		colliderControl2D.isTrigger = true;
	}
}
