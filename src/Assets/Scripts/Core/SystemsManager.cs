using UnityEngine;
using UnityEngine.Audio;


//*****************************************
//
// SystemsManager
// Contains references to shared sound effects and mixer groups.
//
//*****************************************
public class SystemsManager : MonoBehaviour
{

	[Header("Sound Effects")]
	public AudioClip LetterSound; //message letter scrolling sound
	public AudioClip SkipDialogue;

	public AudioClip UISelect;
	public AudioClip UIEnter;
	public AudioClip UICancel;
	public AudioClip UIUp;
	public AudioClip UIDown;

	public AudioMixerGroup SoundEffectsMixerGroup;
	public AudioMixerGroup MusicMixerGroup;
}
