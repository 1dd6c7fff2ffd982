/*
 * Plays looping ambient sound for a stage and crossfades between sounds as the camera moves
 * between rectangular areas. SetupStageSpecificSFX fills the per-area tables. SetupSFX then builds
 * one SoundDefinition and one SoundAudioSource per area. A coroutine runs each frame:
 * FindSoundZone maps the camera to an area index, and on a change UpdateAmbientSFX fades that area
 * in and the others out. Further changes stay blocked until RoutineEnableSoundChangeDelay sets
 * CanChangeSound again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmbientSounds : MonoBehaviour {

	/// <summary>
	/// Held in SoundZone until the first zone is found, so the first UpdateAmbientSFX call always
	/// sees a change and starts a sound.
	/// </summary>
	private const int NO_SOUND_ZONE = -1;

	private Stage Stage { 
		get; 
		set; 
	}

	private OldCameraFollow Cam { 
		get; 
		set; 
	}

	/// <summary>
	/// Lower corners of the areas, inclusive; AreaXYMax holds the exclusive upper corners. Both are
	/// parallel to SoundForArea and AmbientVolumes and are indexed by area.
	/// </summary>
	private Vector2[] AreaXYMin { 
		get; 
		set; 
	}
	
	private Vector2[] AreaXYMax { 
		get; 
		set; 
	}
	
	/// <summary>
	/// Maps each area index to an index into Stage.AmbientSFX, so two areas can share one clip
	/// while each keeps its own audio source, as HIGHLANDS areas 0 and 2 do.
	/// </summary>
	private int[] SoundForArea { 
		get; 
		set; 
	}

	private List<SoundAudioSource> SoundAudioSources { 
		get; 
		set; 
	}

	private SoundDefinition[] SoundDefinitions { 
		get; 
		set; 
	}
	
	private float[] AmbientVolumes { 
		get; 
		set; 
	}

	private int SoundZone { 
		get; 
		set; 
	}

	private bool IsActive { 
		get; 
		set; 
	}

	/// <summary>
	/// Cleared after each zone change and set again by RoutineEnableSoundChangeDelay, so a new
	/// crossfade cannot start while one is still running.
	/// </summary>
	private bool CanChangeSound { 
		get; 
		set; 
	}
	
	public void Initiate(Stage stage, OldCameraFollow cam) {
		Stage = stage;
		Cam = cam;
		CanChangeSound = true;
		SoundZone = NO_SOUND_ZONE;

		if (Stage.AmbientSFX != null && Stage.AmbientSFX.Length > 0) {
			IsActive = true;
			SetupSFX();
			StartCoroutine(RoutineUpdateAmbientSFX());
		}
	}

	private void SetupSFX() {
		SetupStageSpecificSFX();

		SoundDefinitions = new SoundDefinition[SoundForArea.Length];

		for (int i=0; i<SoundDefinitions.Length; i++) {
			// Category and file name stay empty because the clip is taken straight from
			// Stage.AmbientSFX rather than through LoadAudioClip; the volume comes from the same
			// area index.
			SoundDefinitions[i] =  new SoundDefinition(SFXCategory.None, SFXCategory.None, null, AmbientVolumes[i], 1.0f, true);
			SoundDefinitions[i].AudioClip = Stage.AmbientSFX[SoundForArea[i]];
		}

		GameObject gameObj = new GameObject("ambient sfx");
		gameObj.transform.SetParent(transform);

		SoundAudioSources = new List<SoundAudioSource>();
	
		for (int i=0; i<SoundForArea.Length; i++) {
			SoundAudioSource soundAudioSource = Stage.SoundPlayer.CreateAudioSource(gameObj);
			soundAudioSource.DistanceVolume = 1.0f;
			SoundAudioSources.Add(soundAudioSource);
		}
	}

	private void SetupStageSpecificSFX() {
		AreaXYMin = new Vector2[] { new Vector2(float.NegativeInfinity, float.NegativeInfinity) };
		AreaXYMax = new Vector2[] { new Vector2(float.PositiveInfinity, float.PositiveInfinity) };

		SoundForArea = new int[] { 0 };

		switch (Stage.StageType) {
		case StageType.INTRO :
			AmbientVolumes = new float[] { 0.625f };
			break;
		case StageType.SKULL_PUB:
			AmbientVolumes = new float[] { 0.85f };
			break;
		case StageType.BLOOD_GROUNDS :
			// Split at y = -3.0: a camera at y >= -3.0 falls in area 0 and one below it in area 1,
			// since minimums are inclusive and maximums exclusive.
			AreaXYMin = new Vector2[] { new Vector2(float.NegativeInfinity, -3.0f), 
										new Vector2(float.NegativeInfinity, float.NegativeInfinity) };
			AreaXYMax = new Vector2[] { new Vector2(float.PositiveInfinity, float.PositiveInfinity), 
										new Vector2(float.PositiveInfinity, -3.0f) };
			SoundForArea = new int[] { 0, 1 };
			AmbientVolumes = new float[] { 0.85f, 0.85f };
			break;
		case StageType.BLOOD_TOWER	:
			AmbientVolumes = new float[] { 0.85f };
			break;
		case StageType.HIGHLANDS	:
			// Three vertical strips split at x = 62.55 and x = 100.55; for example x = 80 fails
			// area 0 (x < 62.55) and matches area 1, which plays clip 1 at volume 0.35.
			AreaXYMin = new Vector2[] { new Vector2(float.NegativeInfinity, float.NegativeInfinity), 
										new Vector2(62.55f, float.NegativeInfinity),
										new Vector2(100.55f, float.NegativeInfinity) };
			AreaXYMax = new Vector2[] { new Vector2(62.55f, float.PositiveInfinity), 
										new Vector2(100.55f, float.PositiveInfinity),
										new Vector2(float.PositiveInfinity, float.PositiveInfinity) };
			SoundForArea = new int[] { 0, 1, 0 };
			AmbientVolumes = new float[] { 0.7f, 0.35f, 0.7f };
			break;
		case StageType.HIGH_TOWER:
			AmbientVolumes = new float[] { 0.625f };
			break;
		case StageType.WOLF_WOODS	:
			AreaXYMin = new Vector2[] { new Vector2(float.NegativeInfinity, float.NegativeInfinity), 
										new Vector2(137.2f, float.NegativeInfinity) };
			AreaXYMax = new Vector2[] { new Vector2(137.2f, float.PositiveInfinity),
										new Vector2(float.PositiveInfinity, float.PositiveInfinity) };
			SoundForArea = new int[] { 0, 1 };
			AmbientVolumes = new float[] { 0.85f, 0.85f };
			break;
		case StageType.WOLF_TOWER:
			AmbientVolumes = new float[] { 0.85f };
			break;
		case StageType.SEWERS:
			AmbientVolumes = new float[] { 0.65f };
			break;
		case StageType.OLD_TOWN:
			AreaXYMin = new Vector2[] { new Vector2(float.NegativeInfinity, -2.2f), 
										new Vector2(float.NegativeInfinity, float.NegativeInfinity) };
			AreaXYMax = new Vector2[] { new Vector2(float.PositiveInfinity, float.PositiveInfinity),
										new Vector2(float.PositiveInfinity, -2.2f) };
			SoundForArea = new int[] { 0, 1 };
			AmbientVolumes = new float[] { 0.80f, 0.65f };
			break;
		case StageType.THE_GREAT_HALL :
			AreaXYMin = new Vector2[] { new Vector2(float.NegativeInfinity, float.NegativeInfinity), 
										new Vector2(float.NegativeInfinity, 16.47f) };
			AreaXYMax = new Vector2[] { new Vector2(float.PositiveInfinity, 16.47f),
										new Vector2(float.PositiveInfinity, float.PositiveInfinity) };
			SoundForArea = new int[] { 0, 1 };
			AmbientVolumes = new float[] { 0.625f, 0.80f };
			break;
		case StageType.CASTLE_BRIDGE:
			AreaXYMin = new Vector2[] { new Vector2(float.NegativeInfinity, 0.0f),
										new Vector2(float.NegativeInfinity, float.NegativeInfinity) };
			AreaXYMax = new Vector2[] { new Vector2(float.PositiveInfinity, float.PositiveInfinity),
										new Vector2(float.PositiveInfinity, 0.0f) };
			SoundForArea = new int[] { 0, 1 };
			AmbientVolumes = new float[] { 0.6f, 0.85f };
			break;
		case StageType.VROLLS_CASTLE:
			AmbientVolumes = new float[] { 0.85f };
			break;
		}
	}
	
	private IEnumerator RoutineUpdateAmbientSFX() {
		while (true) {
			if (CanChangeSound) {
				UpdateAmbientSFX();
			}
			yield return null;
		}
	}

	/// <summary>
	/// On a zone change, fades in the new area's source and fades out, over one second, every other
	/// source that has been given a clip; sources never played have no clip and are skipped.
	/// </summary>
	private void UpdateAmbientSFX() {
		int zone = FindSoundZone();
		if (SoundZone != zone) {
			SoundZone = zone;
			float fadeDuration = 1.0f;

			for (int i=0; i<SoundForArea.Length; i++) {
				if (i != SoundZone) {
					if (SoundAudioSources[i].AudioSource.clip != null) {
						SoundAudioSources[i].FadeOutSound(fadeDuration);
					}
				} else {
					SoundAudioSources[i].FadeInSound(SoundDefinitions[i], fadeDuration);
				}
			}
			CanChangeSound = false;
			// Changes stay blocked for 1.25, a quarter past the fade; a zone crossed inside that
			// window is picked up on the first frame after it.
			StartCoroutine(this.RoutineEnableSoundChangeDelay(fadeDuration + 0.25f));
		}
	}
	
	private IEnumerator RoutineEnableSoundChangeDelay(float duration) {
		yield return new WaitForSeconds(duration);
		CanChangeSound = true;
	}
	
	/// <summary>
	/// Returns the first area whose rectangle contains the camera position, with the minimum
	/// inclusive and the maximum exclusive, so list order decides only where rectangles overlap.
	/// </summary>
	private int FindSoundZone() {
		Vector3 pos = Cam.transform.position;
		for (int i=0; i<SoundForArea.Length; i++) {
			if (pos.x >= AreaXYMin[i].x && pos.y >= AreaXYMin[i].y && 
			    pos.x < AreaXYMax[i].x && pos.y < AreaXYMax[i].y) 
				return i;
		}
		// A position outside every rectangle falls back to area 0.
		return 0;
	}

	public void FadeOutAmbientSoundsCutscene() {
		this.FadeOutAmbientSounds(1.5f);
	}

	/// <summary>
	/// Fades only the source of the current zone; the IsActive check skips stages that built no
	/// ambient sources.
	/// </summary>
	public void FadeOutAmbientSounds(float duration) {
		if (IsActive) {
			SoundAudioSources[SoundZone].FadeOutSound(duration);
		}
	}

	/// <summary>
	/// Makes every ambient source recompute its volume from its own fade level and
	/// SoundPlayer.SFXVolume.
	/// </summary>
	public void UpdateVolume(float volume) {
		if (IsActive) {
			foreach (SoundAudioSource soundPlayer in SoundAudioSources) {
				soundPlayer.UpdateVolume();
			}
		}
	}
}
