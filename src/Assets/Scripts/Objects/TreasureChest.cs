using UnityEngine;
using System.Collections;




/// <summary>
/// A chest that opens when the player overlaps it. HasBeenOpened also locks the chest while it
/// warps in.
/// </summary>
public class TreasureChest : MonoBehaviour
{
	//---------------------------------
	// Properties
	//---------------------------------

	// Inspector
	[SerializeField]
	Sprite ChestOpenSprite;
	[SerializeField]
	GameObject SpawnObj;
	[SerializeField]
	GameObject ContentsObj;
	[SerializeField]
	bool WarpInOnActivation;


	// Glow
	GlowControl Glow { get; set; }
	GlowControl Chest { get; set; }
	ParticleSystem PTFX { get; set; }


	// Has been opened
	bool HasBeenOpened { get; set; }


	// Stage
	Stage Stage { get; set; }




	//---------------------------------
	// Initialisation
	//---------------------------------

	void Awake ()
	{
		// Get stage
		Stage = GameObject.FindWithTag ("GameController").GetComponent<Stage> ();

		// Initiate glow
		Glow = transform.Find ("Glow").GetComponent<GlowControl> ();
		Glow.Initiate ();

		// Initiate chest
		Chest = transform.Find ("Chest Sprite").GetComponent<GlowControl> ();
		Chest.Initiate ();

		// Get PTFX
		PTFX = transform.Find ("PTFX").GetComponent<ParticleSystem> ();

		// Appear if auto
		if (WarpInOnActivation) {
			Appear ();
		}
	}




	//---------------------------------
	// Helpers
	//---------------------------------

	public void Appear ()
	{
		// The chest is locked for 0.5s, matching the glow and chest fade-in, so it cannot be
		// opened while still appearing.
		HasBeenOpened = true;
		StartCoroutine (RoutineCanOpenDelay ());

		Glow.FadeIn (0.5f);
		Chest.FadeIn (0.5f);
		Stage.SoundPlayer.PlaySound (SoundIdentifier.NPC_Warp_8);

		// Spawn
		GameObject spawn = Instantiate (SpawnObj);
		spawn.transform.position = transform.position;
	}


	IEnumerator RoutineCanOpenDelay ()
	{
		yield return new WaitForSeconds (0.5f);

		HasBeenOpened = false;
	}


	/// <summary>
	/// Open the chest and spawn contents.
	/// </summary>
	void Open ()
	{
		HasBeenOpened = true;

		// Play chest opening sound
		Stage.SoundPlayer.PlaySoundDistance (SoundIdentifier.ENV_ChestOpen, transform.position);

		// Convert glow to yellow
		Color colour = new Color (165 / 255.0f, 160 / 255.0f, 1.0f / 255.0f, 255 / 255.0f);
		Vector2 scale = new Vector2 (0.97f, 0.97f);
		Glow.ChangeColour (colour, 0.15f);
		Glow.ChangeScale (scale, 0.15f);

		// Open chest
		Chest.GetComponent<SpriteRenderer> ().sprite = ChestOpenSprite;

		// Emit PTFX
		PTFX.Play ();

		// Spawn contents
		SpawnContents ();
	}


	/// <summary>
	/// ContentsObj must carry an ItemPickup. It spawns 0.16 above the chest and then rises a
	/// further 0.525.
	/// </summary>
	void SpawnContents ()
	{
		// Create content
		GameObject contentObj = Instantiate (ContentsObj);

		// Get script component
		ItemPickup spawn = contentObj.GetComponent<ItemPickup> ();

		// Set spawn position above chest
		spawn.SpawnFromChest (transform.position + Vector3.up * 0.16f);
	}




	//---------------------------------
	// Interactivity
	//---------------------------------

	void OnTriggerStay2D (Collider2D thisCollider)
	{
		// HasBeenOpened stays set after Open unless Appear runs again, so a chest opens only once.
		if (!HasBeenOpened && thisCollider.gameObject.tag == "Player") {
			Open ();
		}
	}
}
