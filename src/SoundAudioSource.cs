/*
 * Wraps one AudioSource that plays a SoundDefinition at a volume built from the definition, a fade
 * level, a distance factor and the global SFX volume. Fades run as coroutines started by name;
 * FadeInSound and FadeOutSound stop both before starting one, so each source runs at most one fade
 * at a time.
 */
using UnityEngine;
using System.Collections;

public class SoundAudioSource : MonoBehaviour {

	public AudioSource AudioSource { 
		get; 
		set; 
	}

	public SoundDefinition SoundDef { 
		get; 
		set; 
	}

	private SoundPlayer SoundPlayer { 
		get; 
		set; 
	}

	public float DistanceVolume { 
		get; 
		set; 
	}
	
	private float FadeInVolume { 
		get; 
		set; 
	}
	
	private string ROUTINE_FADE_IN = "RoutineFadeIn";
	private string ROUTINE_FADE_OUT = "RoutineFadeOut";
	
	public void Initiate(SoundPlayer soundPlayer) {
		SoundPlayer = soundPlayer;
		
		AudioSource = gameObject.AddComponent<AudioSource>();
		AudioSource.playOnAwake = false;
	}

	/// <summary>
	/// The fade-in coroutine sets the volume before PlaySound starts the clip, so playback begins
	/// at the ramp's first level.
	/// </summary>
	public void FadeInSound(SoundDefinition def, float fadeDuration) {
		SoundDef = def;
		StopCoroutine(ROUTINE_FADE_OUT);
		StopCoroutine(ROUTINE_FADE_IN);
		StartCoroutine(ROUTINE_FADE_IN, fadeDuration);
		PlaySound();
	}

	public void FadeOutSound(float fadeDuration) {
		StopCoroutine(ROUTINE_FADE_OUT);
		StopCoroutine(ROUTINE_FADE_IN);
		StartCoroutine(ROUTINE_FADE_OUT, fadeDuration);
	}

	/// <summary>
	/// Ramps the fade level from 1 to 0 in steps of Stage.FrameCounter divided by duration, then
	/// stops playback.
	/// </summary>
	private IEnumerator RoutineFadeOut(float duration) {
		FadeInVolume = 1.0f;
		UpdateVolume();
	
		float time = 0.0f;
	
		while (time < 1.0f) {
			time += Stage.FrameCounter / duration;
			time = Mathf.Clamp(time, 0.0f, 1.0f);
			FadeInVolume = Mathf.Lerp(1.0f, 0.0f, time);
			UpdateVolume();
			yield return null;
		}
		
		this.StopSound();
	}

	private IEnumerator RoutineFadeIn(float duration) {
		FadeInVolume = 1.0f;
		UpdateVolume();
	
		float time = 0.0f;
	
		while (time < 1.0f) {
			time += Stage.FrameCounter / duration;
			time = Mathf.Clamp(time, 0.0f, 1.0f);
			FadeInVolume = Mathf.Lerp(0.0f, 1.0f, time);
			UpdateVolume();
			yield return null;
		}
	}

	public void PlaySound(SoundDefinition soundDef, float distanceVolume) {
		DistanceVolume = distanceVolume;
		SoundDef = soundDef;
		FadeInVolume = 1.0f;
		UpdateVolume();
		PlaySound();
	}
	
	public void StopSound() {
		AudioSource.Stop();
	}
	
	private void PlaySound() {
		AudioSource.clip = SoundDef.AudioClip;
		AudioSource.pitch = SoundDef.Pitch;
		AudioSource.Play();
		AudioSource.loop = SoundDef.IsLooping;
	}
	
	public void UpdateVolume() {
		if (AudioSource != null && SoundDef != null) {
			// Example: definition volume 0.85, half faded, distance 1 gives 0.425 times SFXVolume;
			// the null check lets this run before a definition is assigned.
			AudioSource.volume = SoundDef.Volume * FadeInVolume * DistanceVolume * SoundPlayer.SFXVolume;
		}
	}
} 
