/*
 * Base class for collectable items that glow. Awake adds a GlowControl to the sprite, finds the
 * Stage and fades the glows in only when the item appears more than a second after the level
 * loads. OnTriggerStay2D calls Collect while HasBeenCollected is false. Collect spawns effects,
 * hides the sprite, schedules destruction and then calls the virtual OnCollect for subclasses.
 * HasBeenCollected also works as a lock. SpawnFromChest sets it, and RoutineBecomeCollectable
 * clears it 0.55 s into the 1 s rise. FadeOut sets it so a fading item cannot be picked up.
 */
using System.Collections;
using UnityEngine;




public class ItemPickup : MonoBehaviour
{
	//---------------------------------
	// Properties
	//---------------------------------

	// Inspector
	[SerializeField]
	GameObject CollectFXObj;
	[SerializeField]
	ParticleSystem PTFX;
	[SerializeField]
	GlowControl Glow;
	[SerializeField]
	SpriteRenderer Sprite;


	// State
	bool HasBeenCollected { get; set; }


	// Stage
	protected Stage Stage { get; set; }


	// Item glow
	GlowControl SpriteGlow { get; set; }




	//---------------------------------
	// Initialisation
	//---------------------------------

	void Awake ()
	{
		// Create a glow for the sprite
		SpriteGlow = Sprite.gameObject.AddComponent<GlowControl> ();
		// Items present at load keep whatever state Initiate gives them; only later spawns get the
		// 0.5 s fade-in below.
		SpriteGlow.Initiate ();

		// Find stage
		Stage = GameObject.FindWithTag ("GameController").GetComponent<Stage> ();

		// Initiate glow
		if (Glow != null) {
			Glow.Initiate ();
		}

		// Fade glows in if not instantly spawning
		if (Time.timeSinceLevelLoad > 1.0f) {
			if (Glow != null) {
				Glow.FadeIn (0.5f);
			}
			SpriteGlow.FadeIn (0.5f);
		}
	}




	//---------------------------------
	// Helpers
	//---------------------------------

	public void SpawnFromChest (Vector3 pos)
	{
		transform.position = pos;
		HasBeenCollected = true;
		// Both coroutines run at once, so the item becomes collectable before it finishes rising.
		StartCoroutine (RoutineEmergeFromChest ());
		StartCoroutine (RoutineBecomeCollectable ());
	}


	public void FadeOut ()
	{
		if (!HasBeenCollected) {
			StartCoroutine (RoutineFadeOut ());
			HasBeenCollected = true;
		}
	}
	

	IEnumerator RoutineFadeOut ()
	{
		float fadeDuration = 0.6f;

		// Fade glow
		if (Glow != null) {
			Glow.FadeOut (fadeDuration);
		}

		// Stop PTFX
		if (PTFX != null) {
			PTFX.Stop ();
		}

		// Fade sprite
		SpriteGlow.FadeOut (fadeDuration);

		// The wait outlasts the 0.6 s fades before the object is removed.
		yield return new WaitForSeconds (2.25f);

		Destroy (gameObject);
	}


	void Collect ()
	{
		// Collected
		HasBeenCollected = true;

		// Create PTFX
		GameObject collectPTFX = Instantiate (CollectFXObj);
		collectPTFX.transform.position = transform.position;

		// Fade glow 
		if (Glow != null) {
			Glow.FadeOut (0.4f);
		}

		// Halt PTFX
		if (PTFX != null) {
			PTFX.Stop ();
		}

		// Hide sprite
		Sprite.enabled = false;

		// Destroy self
		Destroy (gameObject, 2.0f);

		// Call virtual
		OnCollect ();
	}


	protected virtual void OnCollect ()
	{
	}




	//---------------------------------
	// Coroutines
	//---------------------------------

	IEnumerator RoutineEmergeFromChest ()
	{
		Vector3 startPos = transform.position;
		Vector3 endPos = transform.position + Vector3.up * 0.525f;
		float duration = 1.0f;
		float timer = 0.0f;
		while (timer < 1.0f) {
			// Timer calc
			timer += Time.deltaTime / duration;
			// The clamp makes the final frame land exactly on endPos and ends the loop. For
			// example, at 60 fps, timer grows by about 0.0167 per frame.
			timer = Mathf.Clamp (timer, 0.0f, 1.0f);
			
			// Use ease equation
			float distance = Calculations.GetEaseValue (0.0f, 1.0f, timer, 1.0f, EaseType.EaseOutSine);
			transform.position = Vector3.Lerp (startPos, endPos, distance);
			
			yield return null;
		}
	}


	IEnumerator RoutineBecomeCollectable ()
	{
		yield return new WaitForSeconds (0.55f);

		// After this, OnTriggerStay2D can collect the item. A player who is already overlapping it
		// collects it on the next physics step.
		HasBeenCollected = false;
	}




	//---------------------------------
	// Interactivity
	//---------------------------------

	void OnTriggerStay2D (Collider2D thisCollider)
	{
		if (!HasBeenCollected && thisCollider.gameObject.tag == "Player") {
			Collect ();
		}
	}
}
