/*
 * Plays the sound and light cues of a scene. On Awake it finds the object tagged GameController,
 * caches its Stage and that stage's SoundPlayer, and starts a coroutine that plays a sound after
 * 0.9 seconds. The public helpers rely on those cached references, so they only work once Awake
 * has run. They hide the named fairy objects, flash a white fader over the UI and play a sound.
 */
using UnityEngine;
using System.Collections;



public class Intro : MonoBehaviour
{
	//---------------------------------
	// Initialisation
	//---------------------------------

	void Awake ()
	{
		// Get stage and sound player
		Stage = GameObject.FindWithTag ("GameController").GetComponent<Stage> ();
		SoundPlayer = Stage.SoundPlayer;

		// Play willowisp's appearance sound
		StartCoroutine (RoutineWillowispSoundDelay ());
	}




	//---------------------------------
	// Properties
	//---------------------------------

	// Stage
	private Stage Stage { get; set; }


	// Sound player
	private SoundPlayer SoundPlayer { get; set; }




	//---------------------------------
	// Helpers
	//---------------------------------

	public void RemoveSpiritFairy ()
	{
		// Each Find returns null when no active object has that exact name, and the matching line
		// below would then throw.
		GameObject fairyObj = GameObject.Find ("Spirit Fairy");
		GameObject trailObj = GameObject.Find ("Spirit Fairy Trail");
		GameObject bodyObj = GameObject.Find ("Spirit Fairy Body");
		GameObject lightObj = GameObject.Find ("Spirit Fairy Light");

		fairyObj.GetComponent<SpriteRenderer> ().enabled = false;
		trailObj.GetComponent<ParticleSystem> ().Stop ();
		bodyObj.GetComponent<ParticleSystem> ().Stop ();
		lightObj.GetComponent<Light> ().enabled = false;
	}


	public void GreatSpiritBreakIn ()
	{
		SoundPlayer.PlaySound (SoundIdentifier.NPC_Warp_4);

		Fader whiteFader = Stage.UISystem.CreateFader (Stage.UISystem.transform);
		whiteFader.SetFaderColour (FaderColourType.WHITE);
		whiteFader.Fade (1.0f, 0.0f, 0.3f);
	}


	public void PlayAwakenedSound ()
	{	
		SoundPlayer.PlaySound (SoundIdentifier.CS_Resurrected);
	}




	//---------------------------------
	// Coroutines
	//---------------------------------

	IEnumerator RoutineWillowispSoundDelay ()
	{
		yield return new WaitForSeconds (0.9f);

		SoundPlayer.PlaySound (SoundIdentifier.CS_Willowisp);
	}
}
