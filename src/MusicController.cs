/*
 * Plays one looping music track at a time and switches tracks by fading the current one out, then
 * starting the requested one once it is silent. PlayMusic picks among start, ignore, queue and
 * cancel-fade from IsPlaying, IsFadingOut and LastPlayedMusic. SavedMusic holds the queued track,
 * which RoutineFadeOut starts when the fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicController : MonoBehaviour {

	private SoundPlayer SoundPlayer { 
		get; 
		set; 
	}

	private AudioSource MusicSource { 
		get; 
		set; 
	}

	private string LastPlayedMusic { 
		get; 
		set; 
	}

	private string SavedMusic { 
		get; 
		set; 
	}

	private bool IsPlaying { 
		get; 
		set; 
	}

	private bool IsFadingOut { 
		get; 
		set; 
	}

	private float MusicVolume { 
		get; 
		set; 
	}

	private float SpecificSongVolume { 
		get; 
		set; 
	}
	
	private const string ROUTINE_FADE_OUT = "RoutineFadeOut";
	
	public void Initiate(SoundPlayer soundPlayer) {
		SoundPlayer = soundPlayer;
		
		GameObject gameObj = new GameObject("music");
		gameObj.transform.SetParent(transform);

		MusicSource = gameObj.AddComponent<AudioSource>();
		MusicSource.loop = true;
	}

	/// <summary>
	/// Asking for the track that is fading out cancels the fade and restores full volume. Asking
	/// for another track during a fade only replaces the queued one. Asking for the current track
	/// while it plays does nothing.
	/// </summary>
	public void PlayMusic(string musicName) {
		if (IsPlaying) {
			if (IsFadingOut) {
				if (musicName == LastPlayedMusic) {
					StopCoroutine(ROUTINE_FADE_OUT);
					SavedMusic = null;
					MusicVolume = 1.0f;
					IsFadingOut = false;
					UpdateVolume();
				} else {
					SavedMusic = musicName;
				}
			} else {
				if (musicName != LastPlayedMusic) {
					SavedMusic = musicName;
					FadeOut(0.55f);
				}
			}
		} else {
			StartMusic(musicName);
		}
	}

	private void StartMusic(string musicName) {
		MusicSource.Stop();
		MusicVolume = 1.0f;
		SpecificSongVolume = GetMusicVolume(musicName);
		UpdateVolume();
		AudioClip clip = (AudioClip) Resources.Load("Music/" + musicName, typeof(AudioClip));
		MusicSource.clip = clip;
		MusicSource.Play();
		IsPlaying = true;
		LastPlayedMusic = musicName;
		SavedMusic = null;
	}
	
	public void FadeOut(float duration) {
		if (IsPlaying && !IsFadingOut) {
			IsFadingOut = true;
			// Started by name so that PlayMusic can stop it with StopCoroutine using the same
			// name.
			StartCoroutine(ROUTINE_FADE_OUT, duration);
		}
	}

	private IEnumerator RoutineFadeOut(float duration) {
		float time = 0.0f;
		float volume = MusicVolume;

		//adjust duration to volume, because we are fading out over time, not based on volume
		duration *= volume;

		// Each frame advances by Stage.FrameCounter over the scaled duration; for example a
		// duration of 0.55 at volume 0.5 becomes 0.275, which keeps the same rate as a fade from
		// full volume.
		while (IsFadingOut) {
			time += Stage.FrameCounter / duration;
			time = Mathf.Clamp(time, 0.0f, 1.0f);
			MusicVolume = Mathf.Lerp(volume, 0.0f, time);
			UpdateVolume();
			if (MusicVolume == 0.0f) {
				IsFadingOut = false;
				IsPlaying = false;
				MusicSource.Stop();
			}
			yield return null;
		}

		// The queued track starts only after the volume reached zero; a cancel from PlayMusic
		// stops this routine before this point and also clears SavedMusic.
		if (SavedMusic != null) {
			StartMusic(SavedMusic);
		}
	}

	private float GetMusicVolume(string musicName) {
		switch (musicName) {
		case "Door 676":
			return 0.435f;
		case "Dungeon":
			return 0.425f;	
		case "Spooky":
			return 0.76f;
		default:
			return 0.39f;
		}
	}

	public void UpdateVolume() {
		// For example "Dungeon" with no fade gives 0.425 times the player's music and pause
		// volumes.
		MusicSource.volume = SpecificSongVolume * MusicVolume * SoundPlayer.MusicVolume * SoundPlayer.PauseVolume;
	}
} 
