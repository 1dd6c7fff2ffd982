/*
 * Keeps one persistent pool of sound-effect audio sources and a table that maps each registered
 * sound identifier to its definition, then serves play, fade and stop requests from them. Initiate
 * must run first: it builds the music controller, the definition table, the pool and the arrays of
 * impact variants, and only then applies saved volumes, which touch all of those. Callers can play
 * a sound at once, play it scaled by its distance from the main camera, or raise a per-frame flag
 * that LateUpdate turns into one randomized play per flag. Volumes persist in PlayerPrefs as
 * integer steps, and the effect step also selects a mixer snapshot named after it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;


/// <summary>
/// MonoBehaviour that outlives scene loads once Initiate has run, together with its child objects
/// holding the audio source pool. Almost nothing in the class works before Initiate, because the
/// definition table, the pool, the impact arrays and the music controller are all null until then.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
	/// <summary>
	/// Mixer group assigned from outside the class; only its audioMixer is used here, to look up
	/// the Default snapshot and one snapshot per volume step. It must be set before Initiate,
	/// because SetupVolume reaches UpdateSFXVolume, which dereferences it.
	/// </summary>
	public AudioMixerGroup SFXMixer;
	/// <summary>
	/// Fixed pool of effect players, built once by CreateSFXAudioSources with
	/// Constants.Sound.NumberOfAudioSources entries and never grown or shrunk afterwards. Every
	/// play, fade and stop request in the class is served from this list.
	/// </summary>
	private List<SoundAudioSource> SoundAudioSources { get; set; }

	/// <summary>
	/// Scratch slot shared by FindFreeAudioSource and its callers: FindFreeAudioSource writes it,
	/// and PlaySoundPrivate or FadeInSound read it right after. It is null until the first scan
	/// finds an idle source, and it keeps its old value when a later scan finds none idle.
	/// </summary>
	private SoundAudioSource CurrentSoundAudioSource{get;set;}
	/// <summary>
	/// Lookup from identifier to definition, filled by CreateSoundDefinitions. Reads use the
	/// indexer, so passing PlaySoundPrivate, FadeInSound or SoundAudioSourceForSound an identifier
	/// that was never registered throws KeyNotFoundException; SoundIdentifier.None is screened out
	/// only by PlaySound and PlaySoundDistance.
	/// </summary>
	private Dictionary<SoundIdentifier, SoundDefinition> SoundDefinitions{get;set;}

	/// <summary>
	/// Effect volume in whole steps; 10 is the default written on first run. It is persisted under
	/// the SFXVolume key, turned into SFXVolume by multiplying by 0.1, and its decimal text names
	/// the mixer snapshot. Writing it directly neither saves nor applies it; SetSFXVolume does
	/// both.
	/// </summary>
	public int SFXVolumeInt{ get; set; }
	/// <summary>
	/// Music volume in the same steps, persisted under the MusicVolume key and turned into
	/// MusicVolume by UpdateMusicVolume. Unlike the effect step, it selects no snapshot here.
	/// </summary>
	public int MusicVolumeInt{ get; set; }
	
	/// <summary>
	/// Horizontal distance from the camera, in world units, within which a positioned sound keeps
	/// full volume; past it GetVolumeDistanceMultiplier lowers the multiplier by 0.3 per unit.
	/// </summary>
	private const float CamSoundEdgeX = 2.1f;
	/// <summary>
	/// Vertical counterpart of CamSoundEdgeX. Past this distance the multiplier drops by 0.5 per
	/// unit, so vertical distance silences a sound sooner than horizontal distance.
	/// </summary>
	private const float CamSoundEdgeY = 1.275f;

	/// <summary>
	/// Variant pools for the randomized players, filled in Initiate. Each PlayRandomized method
	/// picks one entry with equal chance, and every entry must also be registered in
	/// SoundDefinitions or playing it throws.
	/// </summary>
	private SoundIdentifier[] ImpactSounds{get;set;}
	private SoundIdentifier[] FleshImpactSounds{get;set;}
	private SoundIdentifier[] BoneImpactSounds{get;set;}
	private SoundIdentifier[] SpiritImpactSounds{get;set;}
	private SoundIdentifier[] StoneImpactSounds{get;set;}
	private SoundIdentifier[] FailImpactSounds{get;set;}
	private SoundIdentifier[] HitPositiveSounds{get;set;}

	/// <summary>
	/// Per-frame requests: any code may set these during a frame, and LateUpdate plays one sound
	/// for each raised flag, then clears it. Setting the same flag many times in one frame still
	/// gives a single sound, so ten hits landing in the same frame produce one impact sound, not
	/// ten.
	/// </summary>
	public bool PlayImpactSoundThisFrame{get;set;}
	public bool PlayFleshImpactSoundThisFrame{get;set;}
	public bool PlayBoneImpactSoundThisFrame{get;set;}
	public bool PlaySpiritImpactSoundThisFrame{get;set;}
	public bool PlayStoneImpactSoundThisFrame{get;set;}
	public bool PlayWarpSoundThisFrame{get;set;}
	public bool PlayBrutalImpactSoundThisFrame{get;set;}
	public bool PlayFailImpactSoundThisFrame{get;set;}
	public bool PlayHitPositiveThisFrame{get;set;}

	/// <summary>
	/// Created and initiated by Initiate as a component on the same GameObject. UpdateMusicVolume
	/// and NewScene both call into it, so it must exist before either runs.
	/// </summary>
	public MusicController MusicController{get;set;}
	/// <summary>
	/// Gate read only by PlaySound and PlaySoundDistance, and through PlaySound also by the
	/// randomized players and LateUpdate. FadeInSound, FadeOutSound and StopSound ignore it.
	/// Initiate and NewScene set it to true.
	/// </summary>
	public bool AllowingSoundsToBePlayed{get;set;}

	/// <summary>
	/// Snapshot the mixer was last moved to. It is null until the first UpdateSFXVolume call, which
	/// then starts from the mixer's Default snapshot; afterwards it holds the snapshot for the
	/// current effect step.
	/// </summary>
	private AudioMixerSnapshot SnapShotCurrent{get;set;}

	/// <summary>
	/// Cache behind the Stage property, filled on first read.
	/// </summary>
	private Stage _Stage;
	/// <summary>
	/// Stage of the loaded scene, fetched on first read through the GameController tag and fetched
	/// again once the cached one has been destroyed. A scene change is therefore handled without
	/// any explicit reset.
	/// </summary>
	private Stage Stage
	{
		get
		{
			// Unity's overloaded equality treats a destroyed component as null. When the old
			// scene's Stage is destroyed, this check passes and the lookup below runs again, so
			// the destroyed reference is never returned.
			if(_Stage == null)
			{
				// Requires an object tagged GameController that carries a Stage component; if none
				// exists, FindWithTag returns null and the GetComponent call throws.
				// UpdateSFXVolume reads Stage, so the same requirement holds whenever the effect
				// volume is applied, including during Initiate.
				_Stage = GameObject.FindWithTag("GameController").GetComponent<Stage>();
			}

			return _Stage;
		}
	}

	/// <summary>
	/// Sets up the whole player and must be called once before most other members are used. The
	/// order of the steps below matters because SetupVolume, the last step, reaches into the music
	/// controller, the pool, the mixer and the Stage.
	/// </summary>
	public void Initiate()
	{
		// Gives the GameObject a fixed name, however it was spawned.
		name = "SoundPlayer";
		// Starts the pause multiplier at 1, the same value NewScene restores.
		PauseVolume = 1f;
		// Keeps this object, its music controller and its child pool alive across scene loads.
		// That is why NewScene has to stop whatever the pool is still playing when a new scene
		// begins.
		DontDestroyOnLoad(gameObject);
		AllowingSoundsToBePlayed = true;

		// Created before SetupVolume, because UpdateMusicVolume calls MusicController.UpdateVolume
		// and would throw on a null controller.
		MusicController = gameObject.AddComponent<MusicController>();
		MusicController.Initiate(this);

		// Builds the identifier table and loads every clip. The table must exist before any play
		// request looks a definition up.
		CreateSoundDefinitions();
		// Must come before SetupVolume: UpdateSFXVolume loops over SoundAudioSources, which stays
		// null until this call creates the list.
		CreateSFXAudioSources();

		// These seven arrays decide which variants each randomized player draws from. Adding an
		// identifier to one adds it to that draw, and it must also be registered in
		// CreateSoundDefinitions.
		ImpactSounds = new SoundIdentifier[]{ SoundIdentifier.I_Hit_1, SoundIdentifier.I_Hit_2, SoundIdentifier.I_Hit_3, SoundIdentifier.I_Hit_4};
		FleshImpactSounds = new SoundIdentifier[]{ SoundIdentifier.I_Impact_1, SoundIdentifier.I_Impact_2, SoundIdentifier.I_Impact_3, SoundIdentifier.I_Impact_4, SoundIdentifier.I_Impact_5, SoundIdentifier.I_Impact_6};
		BoneImpactSounds = new SoundIdentifier[]{ SoundIdentifier.I_Bones_1, SoundIdentifier.I_Bones_2, SoundIdentifier.I_Bones_3, SoundIdentifier.I_Bones_4, SoundIdentifier.I_Bones_5};
		SpiritImpactSounds = new SoundIdentifier[]{ SoundIdentifier.I_Ghost_1, SoundIdentifier.I_Ghost_2, SoundIdentifier.I_Ghost_3, SoundIdentifier.I_Ghost_4};
		StoneImpactSounds = new SoundIdentifier[]{ SoundIdentifier.I_Stone_1, SoundIdentifier.I_Stone_2, SoundIdentifier.I_Stone_3, SoundIdentifier.I_Stone_4};
		FailImpactSounds = new SoundIdentifier[]{ SoundIdentifier.I_Fail_1, SoundIdentifier.I_Fail_2, SoundIdentifier.I_Fail_3};
		HitPositiveSounds = new SoundIdentifier[]{ SoundIdentifier.I_Hit_Positive_1, SoundIdentifier.I_Hit_Positive_2, SoundIdentifier.I_Hit_Positive_3};

		// Applied last, once the mixer, pool and music controller all exist. It also reads Stage,
		// so Initiate must run while a scene with a tagged Stage is loaded.
		SetupVolume();
	}

	/// <summary>
	/// Prepares the persistent player for a newly loaded scene: it reopens the sound gate, restores
	/// the pause multiplier to 1, stops leftover effects and then asks the music controller to
	/// reapply its volume. The Stage cache needs no reset here, since its getter looks the Stage up
	/// again by itself.
	/// </summary>
	public void NewScene()
	{
		AllowingSoundsToBePlayed = true;
		PauseVolume = 1f;

		// Stops each pool source that is still playing; idle sources are left alone. Fades or
		// plays started after this call are not affected.
		foreach(SoundAudioSource sound in SoundAudioSources)
		{
			if(sound.AudioSource.isPlaying)
			{
				sound.AudioSource.Stop();
			}
		}

		// Runs after the resets above, so the music controller reapplies its volume once
		// PauseVolume is back at 1.
		MusicController.UpdateVolume();
	}

	/// <summary>
	/// Effect volume as a fraction, 0.1 per step: step 10 gives 1.0 and step 4 gives 0.4. It is
	/// derived from SFXVolumeInt in UpdateSFXVolume and passed on to the Stage's ambient sounds.
	/// </summary>
	public float SFXVolume{ get; set; }
	/// <summary>
	/// Music volume fraction, derived from MusicVolumeInt by UpdateMusicVolume on the same
	/// 0.1-per-step scale.
	/// </summary>
	public float MusicVolume{ get; set; }
	/// <summary>
	/// Pause multiplier; this class only resets it to 1, in Initiate and in NewScene.
	/// </summary>
	public float PauseVolume{ get; set; }

	/// <summary>
	/// Loads the saved volumes or, on first run, writes defaults. Both branches end by applying the
	/// volume, so after this call the mixer snapshot, pool sources, ambient sounds and music
	/// controller all match the stored steps.
	/// </summary>
	private void SetupVolume()
	{
		// First run: SetSFXVolume writes step 10 to PlayerPrefs and saves, so the next launch
		// takes the else branch.
		if (!PlayerPrefs.HasKey("SFXVolume"))
		{
			SetSFXVolume(10);
		}
		else
		{
			// A saved step is used as stored, with no range check, and is not written back.
			SFXVolumeInt = PlayerPrefs.GetInt("SFXVolume");
			UpdateSFXVolume();
		}

		// Music follows the same pattern under its own key, so one setting can be present while
		// the other is still missing.
		if (!PlayerPrefs.HasKey("MusicVolume"))
		{
			SetMusicVolume(10);
		}
		else
		{
			MusicVolumeInt = PlayerPrefs.GetInt("MusicVolume");
			UpdateMusicVolume();
		}
	}

	/// <summary>
	/// Entry point for changing the effect volume: stores the step, writes it to PlayerPrefs, saves
	/// to disk at once, then applies it. Any integer is accepted; step 12, for example, gives
	/// SFXVolume 1.2 and asks the mixer for a snapshot named 12.
	/// </summary>
	public void SetSFXVolume(int volInt)
	{
		SFXVolumeInt = volInt;
		PlayerPrefs.SetInt("SFXVolume", SFXVolumeInt);
		PlayerPrefs.Save();
		UpdateSFXVolume();
	}

	/// <summary>
	/// Music counterpart of SetSFXVolume: stores the step, saves it, then applies it through
	/// UpdateMusicVolume, with no range check.
	/// </summary>
	public void SetMusicVolume(int volInt)
	{
		MusicVolumeInt = volInt;
		PlayerPrefs.SetInt("MusicVolume", MusicVolumeInt);
		PlayerPrefs.Save();
		UpdateMusicVolume();
	}

	/// <summary>
	/// Maps a volume step to the mixer snapshot whose name is the step's decimal text, for example
	/// 7 to the snapshot named 7. The mixer therefore needs one snapshot for each step the settings
	/// can produce.
	/// </summary>
	private AudioMixerSnapshot GetSnapshot(int volInt)
	{
		var snapShotName = volInt.ToString();
		return SFXMixer.audioMixer.FindSnapshot(snapShotName);
	}

	/// <summary>
	/// Applies SFXVolumeInt wherever effects are heard: the mixer snapshot, each pool source and
	/// the current Stage's ambient sounds. It is public, so other code can reapply the current step
	/// without changing it.
	/// </summary>
	public void UpdateSFXVolume()
	{
		// Computed first so the ambient-sound call below passes the new fraction.
		SFXVolume = ConvertVolumeIntToFloat(SFXVolumeInt);

		// Only on the first call is there no previous snapshot; the mixer's Default snapshot then
		// serves as the starting point of the blend.
		if(SnapShotCurrent == null)
		{
			SnapShotCurrent = SFXMixer.audioMixer.FindSnapshot("Default");
		}

		var snapShot = GetSnapshot(SFXVolumeInt);

		// Pairs the previous snapshot with the new one so the mixer can weight them against each
		// other.
		var snapShots = new AudioMixerSnapshot[]{ SnapShotCurrent, snapShot};

		// Weights 0 and 1 with a transition time of 0 move the mixer straight to the new snapshot:
		// the old one contributes nothing and there is no fade.
		SFXMixer.audioMixer.TransitionToSnapshots(snapShots, new float[]{0,1}, 0);
		// Remembered so the next volume change blends away from this step.
		SnapShotCurrent = snapShot;

		// Each pool source refreshes its own volume; this runs after SFXVolume has already been
		// updated above.
		foreach(SoundAudioSource sfx in SoundAudioSources)
		{
			sfx.UpdateVolume();
		}

		// Reading Stage here triggers its lookup, so a missing tagged Stage throws even before
		// ambient sounds are checked. A Stage with no ambient sounds is simply skipped.
		if(Stage.AmbientSounds != null)
		{
			Stage.AmbientSounds.UpdateVolume(SFXVolume);
		}
	}

	/// <summary>
	/// Converts the music step to a fraction and hands off to the music controller to apply it.
	/// </summary>
	private void UpdateMusicVolume()
	{
		MusicVolume = ConvertVolumeIntToFloat(MusicVolumeInt);
		MusicController.UpdateVolume();
	}

	/// <summary>
	/// Linear step-to-fraction scale: 10 gives 1.0, 3 gives 0.3, 0 gives 0. There is no clamping,
	/// so negative or large steps pass straight through.
	/// </summary>
	private float ConvertVolumeIntToFloat(int volInt)
	{
		return volInt*.1f;
	}

	/// <summary>
	/// Drains the per-frame request flags. LateUpdate runs after every Update of the frame, so
	/// flags raised in any Update are played in that same frame. Each raised flag produces one play
	/// and is then cleared; the checks run in the fixed order below, and each play claims a pool
	/// source through PlaySound.
	/// </summary>
	private void LateUpdate()
	{
		if(PlayImpactSoundThisFrame)
		{
			// The flag is cleared even when the gate is closed and PlaySound does nothing, so a
			// request made while sounds are disallowed is dropped, not deferred.
			PlayRandomizedImpactSound();
			PlayImpactSoundThisFrame = false;
		}

		if(PlayFleshImpactSoundThisFrame)
		{
			PlayRandomizedFleshImpactSound();
			PlayFleshImpactSoundThisFrame = false;
		}

		if(PlayBoneImpactSoundThisFrame)
		{
			PlayRandomizedBoneImpactSound();
			PlayBoneImpactSoundThisFrame = false;
		}

		if(PlaySpiritImpactSoundThisFrame)
		{
			PlayRandomizedSpiritImpactSound();
			PlaySpiritImpactSoundThisFrame = false;
		}

		if(PlayStoneImpactSoundThisFrame)
		{
			PlayRandomizedStoneImpactSound();
			PlayStoneImpactSoundThisFrame = false;
		}

		if(PlayFailImpactSoundThisFrame)
		{
			PlayRandomizedFailImpactSound();
			PlayFailImpactSoundThisFrame = false;
		}

		if(PlayWarpSoundThisFrame)
		{
			// Warp and brutal requests play one fixed identifier each instead of drawing from a
			// variant array.
			PlaySound(SoundIdentifier.NPC_Warp_0);
			PlayWarpSoundThisFrame = false;
		}

		if(PlayBrutalImpactSoundThisFrame)
		{
			PlaySound(SoundIdentifier.I_Brutal);
			PlayBrutalImpactSoundThisFrame = false;
		}

		if(PlayHitPositiveThisFrame)
		{
			PlayRandomizedHitPositiveSound();
			PlayHitPositiveThisFrame = false;
		}
	}

	/// <summary>
	/// Plays a sound at full distance volume, 1. Requests for None, or made while the gate is
	/// closed, return before any source is claimed.
	/// </summary>
	public void PlaySound(SoundIdentifier type)
	{
		if(type == SoundIdentifier.None || !AllowingSoundsToBePlayed) return;

		PlaySoundPrivate(type, 1f);
	}

	/// <summary>
	/// Plays a sound scaled by how far pos lies from the main camera. Because the multiplier is the
	/// lower of the two axis values, a position past the silent distance on either axis gives 0.
	/// </summary>
	public void PlaySoundDistance(SoundIdentifier type, Vector2 pos)
	{
		if(type == SoundIdentifier.None || !AllowingSoundsToBePlayed) return;

		float distanceVolume = GetVolumeDistanceMultiplier(pos);
		// Skipping a silent request keeps it from claiming a pool source for nothing.
		if(distanceVolume <= 0)
			return;

		PlaySoundPrivate(type, distanceVolume);
	}

	/// <summary>
	/// Starts a fade-in on a pool source chosen by FindFreeAudioSource, passing fadeSpeed through
	/// unchanged. Unlike PlaySound, it checks neither for None nor the gate, so it still starts
	/// while sounds are disallowed.
	/// </summary>
	public void FadeInSound(SoundIdentifier soundId, float fadeSpeed)
	{
		// Must run first, because it sets the CurrentSoundAudioSource used two lines below.
		FindFreeAudioSource();
		SoundDefinition soundDef = SoundDefinitions[soundId];
		CurrentSoundAudioSource.FadeInSound(soundDef, fadeSpeed);
	}

	/// <summary>
	/// Fades out the first pool source that is currently playing this sound's clip; if none is
	/// playing it, nothing happens.
	/// </summary>
	public void FadeOutSound(SoundIdentifier soundId, float fadeSpeed)
	{
		SoundAudioSource soundAudioSource = SoundAudioSourceForSound(soundId);

		if(soundAudioSource != null)
		{
			soundAudioSource.FadeOutSound(fadeSpeed);
		}
	}

	/// <summary>
	/// Stops the first pool source that is currently playing this sound's clip.
	/// </summary>
	public void StopSound(SoundIdentifier soundId)
	{
		SoundAudioSource soundAudioSource = SoundAudioSourceForSound(soundId);

		// Unity's implicit bool conversion is false for a null or destroyed component, so a sound
		// that is not playing is ignored.
		if(soundAudioSource)
		{
			soundAudioSource.StopSound();
		}
	}

	public void ResumeMusic()
	{

	}
	public void PauseMusic()
	{

	}

	/// <summary>
	/// Shared play path: claims a source, looks up the definition and passes the distance
	/// multiplier on. The lookup throws for an unregistered identifier, after a source has already
	/// been chosen.
	/// </summary>
	private void PlaySoundPrivate(SoundIdentifier type, float distanceVolume)
	{
		FindFreeAudioSource();
		SoundDefinition soundDef = SoundDefinitions[type];
		CurrentSoundAudioSource.PlaySound(soundDef, distanceVolume);
	}

	/// <summary>
	/// Returns a 0 to 1 multiplier from the per-axis distance between pos and the main camera. On
	/// each axis the value is full inside its edge and falls linearly beyond it, and the lower of
	/// the two values is returned.
	/// </summary>
	private float GetVolumeDistanceMultiplier(Vector2 pos)
	{
		// Converting the camera position to Vector2 drops its z, so only the offset in the x-y
		// plane counts. Camera.main needs a camera tagged MainCamera.
		Vector2 camPos = Camera.main.transform.position;
		float diffX = Mathf.Abs(camPos.x - pos.x);
		float diffY = Mathf.Abs(camPos.y - pos.y);

		// Distance past each edge, scaled. X loses 0.3 per unit and so reaches 0 at about 2.1 +
		// 3.33 = 5.43 units; Y loses 0.5 per unit and reaches 0 at 1.275 + 2 = 3.275 units. Inside
		// an edge the result is negative.
		float modX = (diffX - CamSoundEdgeX) * .3f;
		float modY = (diffY - CamSoundEdgeY) * .5f;

		// Clamping turns a negative mod (inside the edge) into full volume 1, and anything past
		// the silent distance into 0.
		float multX = Mathf.Clamp(1f - modX, 0, 1);
		float multY = Mathf.Clamp(1f - modY, 0, 1);

		//Compare and use largest volume modifier
		var useX = true;

		// The Y value is used only when it is lower. Example: camera at (0,0), pos at (5,0): diffX
		// 5 gives multX 1 - 0.87 = 0.13, diffY 0 gives multY 1, so 0.13 is returned. With pos at
		// (0,3): multX is 1 and multY is 1 - 0.8625 = 0.1375, which is returned.
		if(multY < multX)
			useX = false;

		if(useX)
			return multX;
		else
			return multY;
	}

	/// <summary>
	/// Points CurrentSoundAudioSource at an idle pool source. The loop does not stop at the first
	/// match, so the last idle source in list order is chosen; when every source is playing, the
	/// field is left as it was.
	/// </summary>
	private void FindFreeAudioSource()
	{
		foreach(SoundAudioSource source in SoundAudioSources)
		{
			if(!source.AudioSource.isPlaying)
			{
				CurrentSoundAudioSource = source;
			}
		}
	}

	/// <summary>
	/// Picks one of the four plain hit variants. Random.Range with int bounds excludes the upper
	/// bound, so rand runs from 0 to 3 and is always a valid index. Unlike the other randomized
	/// players it is public, so it can be called directly as well as through its flag.
	/// </summary>
	public void PlayRandomizedImpactSound()
	{
		int rand = UnityEngine.Random.Range(0, ImpactSounds.Length);
		PlaySound(ImpactSounds[rand]);
	}

	/// <summary>
	/// Draws from the six flesh variants, index 0 to 5. Like every randomized player here it goes
	/// through PlaySound, so the gate applies.
	/// </summary>
	private void PlayRandomizedFleshImpactSound()
	{
		int rand = UnityEngine.Random.Range(0, FleshImpactSounds.Length);
		PlaySound(FleshImpactSounds[rand]);
	}

	/// <summary>
	/// Draws from the five bone variants, index 0 to 4.
	/// </summary>
	private void PlayRandomizedBoneImpactSound()
	{
		int rand = UnityEngine.Random.Range(0, BoneImpactSounds.Length);
		PlaySound(BoneImpactSounds[rand]);
	}

	/// <summary>
	/// Draws from the four spirit variants, index 0 to 3.
	/// </summary>
	private void PlayRandomizedSpiritImpactSound()
	{
		int rand = UnityEngine.Random.Range(0, SpiritImpactSounds.Length);
		PlaySound(SpiritImpactSounds[rand]);
	}

	/// <summary>
	/// Draws from the three fail variants, index 0 to 2.
	/// </summary>
	private void PlayRandomizedFailImpactSound()
	{
		int rand = UnityEngine.Random.Range(0, FailImpactSounds.Length);
		PlaySound(FailImpactSounds[rand]);
	}

	/// <summary>
	/// Draws from the four stone variants, index 0 to 3.
	/// </summary>
	private void PlayRandomizedStoneImpactSound()
	{
		int rand = UnityEngine.Random.Range(0, StoneImpactSounds.Length);
		PlaySound(StoneImpactSounds[rand]);
	}

	/// <summary>
	/// Draws from the three positive-hit variants, index 0 to 2.
	/// </summary>
	private void PlayRandomizedHitPositiveSound()
	{
		int rand = UnityEngine.Random.Range(0, HitPositiveSounds.Length);
		PlaySound(HitPositiveSounds[rand]);
	}

	/// <summary>
	/// Builds the pool once: a holder named sfx under this transform, so it shares the persistence
	/// given by DontDestroyOnLoad, plus one child per slot. The list itself is created here, which
	/// is why UpdateSFXVolume cannot run before this.
	/// </summary>
	private void CreateSFXAudioSources()
	{
		var soundHolder = new GameObject("sfx");
		soundHolder.transform.SetParent(transform);

		SoundAudioSources = new List<SoundAudioSource>();

		for(int i = 0; i < Constants.Sound.NumberOfAudioSources; i++)
		{
			var soundAudioSource = CreateAudioSource(soundHolder);
			SoundAudioSources.Add(soundAudioSource);
		}
	}

	/// <summary>
	/// Creates one SoundAudioSource on its own child GameObject under parentObj and passes it this
	/// player through Initiate before returning it. It is public and takes the parent as an
	/// argument, so it does not depend on the sfx holder.
	/// </summary>
	public SoundAudioSource CreateAudioSource(GameObject parentObj)
	{
		var obj = new GameObject("AudioSource");
		obj.transform.SetParent(parentObj.transform);

		var source = obj.gameObject.AddComponent<SoundAudioSource>();

		source.Initiate(this);

		return source;
	}

	/// <summary>
	/// Registers a definition for each identifier, then loads all clips in one pass at the end.
	/// Entries are assigned through the indexer, so registering an identifier twice keeps the later
	/// definition instead of throwing. Each definition gives a category, a sub-category (None when
	/// the sound belongs to no group), a file name, optional numbers and, in a few cases, a
	/// trailing true.
	/// </summary>
	private void CreateSoundDefinitions()
	{
		SoundDefinitions = new Dictionary<SoundIdentifier, SoundDefinition>();

		//Player SFX
		SoundDefinitions[SoundIdentifier.P_DStrikeAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_dstrike_attack");
		// Entries that give only the categories and file take the constructor's defaults for
		// everything else.
		SoundDefinitions[SoundIdentifier.P_Combo_A_0] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_combo_a_0");
		SoundDefinitions[SoundIdentifier.P_Combo_A_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_combo_a_1");
		SoundDefinitions[SoundIdentifier.P_Combo_B] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_combo_b");
		// The two trailing numbers replace constructor defaults; the same positional pattern is
		// used throughout the table.
		SoundDefinitions[SoundIdentifier.P_Combo_C] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_combo_c", 1f, 1.1f);
		SoundDefinitions[SoundIdentifier.P_Impact] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "");

		//7/5/17 - Obsolete, please use new run sounds
		SoundDefinitions[SoundIdentifier.P_Run] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_run_stone");

		SoundDefinitions[SoundIdentifier.P_Jump_0] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_jump_0");
		SoundDefinitions[SoundIdentifier.P_Jump_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_jump_1");
		SoundDefinitions[SoundIdentifier.P_Dodge] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_dodge");
		SoundDefinitions[SoundIdentifier.P_CrouchAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_crouch_attack");
		SoundDefinitions[SoundIdentifier.P_HeavyJumpAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_heavy_jump_attack");
		SoundDefinitions[SoundIdentifier.P_LightJumpAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_light_jump_attack");
		SoundDefinitions[SoundIdentifier.P_SStrikeAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_sstrike_attack");
		SoundDefinitions[SoundIdentifier.P_DecapAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_decap_attack");
		SoundDefinitions[SoundIdentifier.P_KickAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_kick_attack");
		SoundDefinitions[SoundIdentifier.P_FireballAttack] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_fireball_attack");

		//Player Death SFX
		//Not all of these are needed but left for now.
		SoundDefinitions[SoundIdentifier.P_BisectDeath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_death_bisect");
		SoundDefinitions[SoundIdentifier.P_BurnDeath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_death_burn");
		SoundDefinitions[SoundIdentifier.P_DecapDeath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_death_decap");
		SoundDefinitions[SoundIdentifier.P_ImpaleDeath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_death_impale");
		SoundDefinitions[SoundIdentifier.P_MagicDeath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_death_magic");
		SoundDefinitions[SoundIdentifier.P_MeleeDeath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_death_melee");
		SoundDefinitions[SoundIdentifier.P_ScreamDeath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_death_scream");


		//FireSword
		SoundDefinitions[SoundIdentifier.P_FireSword_Combo_A_0] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_firesword_combo_a_0");
		SoundDefinitions[SoundIdentifier.P_FireSword_Combo_A_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_firesword_combo_a_1");
		SoundDefinitions[SoundIdentifier.P_FireSword_Combo_B] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_firesword_combo_b", .8f);
		SoundDefinitions[SoundIdentifier.P_FireSword_Combo_C] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_firesword_combo_c");
		SoundDefinitions[SoundIdentifier.P_FireSword_Extinguish] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_firesword_extinguish");
		SoundDefinitions[SoundIdentifier.P_FireSword_On] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_firesword_set_on");

		//IceAxe
		SoundDefinitions[SoundIdentifier.P_IceAxe_Combo_A_0] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_iceaxe_combo_a_0");
		SoundDefinitions[SoundIdentifier.P_IceAxe_Combo_A_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_iceaxe_combo_a_1");
		SoundDefinitions[SoundIdentifier.P_IceAxe_Combo_B] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_iceaxe_combo_b");
		SoundDefinitions[SoundIdentifier.P_IceAxe_Combo_C] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_iceaxe_combo_c");
		SoundDefinitions[SoundIdentifier.P_IceAxe_On] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_iceaxe_set_on");

		//SteelSword
		SoundDefinitions[SoundIdentifier.P_SteelSword_On] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_steelsword_set_on");

		//ManaBomb
		SoundDefinitions[SoundIdentifier.P_ManaBomb_Charge] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_manabomb_charge");
		SoundDefinitions[SoundIdentifier.P_ManaBomb_Detonate] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_manabomb_detonate");

		//Parry
		SoundDefinitions[SoundIdentifier.P_Parry_Start] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "parry_start");

		//6/20/16 - Block light / heavy
		SoundDefinitions[SoundIdentifier.P_Block_Light] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "block_light", 0.9f, 1.15f);
		SoundDefinitions[SoundIdentifier.P_Block_Heavy] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "block_heavy", 0.9f, 0.8f);

		//1/8/18 - Brutal attack sounds
		SoundDefinitions[SoundIdentifier.P_Brutal_Attack_Charge] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "brutal attack charge", 0.9f, 1.2f);
		SoundDefinitions[SoundIdentifier.P_Brutal_Attack_Charge_Fail] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "brutal attack charge fail");
		SoundDefinitions[SoundIdentifier.P_Brutal_Attack_Ready] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "brutal attack ready", 0.9f);
		SoundDefinitions[SoundIdentifier.P_Brutal_Attack_Go] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_brutal_attack", 0.9f);

		//1/10/18 - Mana charge noises
		SoundDefinitions[SoundIdentifier.P_Mana_Charge] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_mana_charge", 0.7f);
		SoundDefinitions[SoundIdentifier.P_Mana_Charge_Ready] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mana charge ready", 0.85f);

		//Footsteps
		SoundDefinitions[SoundIdentifier.P_Land_Dirt] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass land", .7f);
		SoundDefinitions[SoundIdentifier.P_Land_Stone] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone land", .7f);
		SoundDefinitions[SoundIdentifier.P_Land_Water] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water land", .7f);
		SoundDefinitions[SoundIdentifier.P_Land_Mud] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud land", .7f);

		//Vocals
		SoundDefinitions[SoundIdentifier.P_SwordSwing_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player sword swing 1", .6f);
		SoundDefinitions[SoundIdentifier.P_SwordSwing_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player sword swing 2", .6f);
		SoundDefinitions[SoundIdentifier.P_SwordSwing_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player sword swing 3", .6f);

		SoundDefinitions[SoundIdentifier.P_Fall] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player fall", .6f);
		SoundDefinitions[SoundIdentifier.P_Hurt_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player hurt 1", .55f);
		SoundDefinitions[SoundIdentifier.P_Hurt_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player hurt 2", .55f);
		SoundDefinitions[SoundIdentifier.P_Hurt_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player hurt 3", .55f);
		SoundDefinitions[SoundIdentifier.P_Hurt_4] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player hurt 4", .55f);
		SoundDefinitions[SoundIdentifier.P_Hurt_5] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player hurt 5", .55f);
		SoundDefinitions[SoundIdentifier.P_Hurt_6] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player hurt 6", .55f);

		SoundDefinitions[SoundIdentifier.P_Vocal_Jump_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player jump 1", .6f);
		SoundDefinitions[SoundIdentifier.P_Vocal_Jump_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player jump 2", .6f);
		SoundDefinitions[SoundIdentifier.P_Vocal_Jump_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player jump 3", .6f);
		SoundDefinitions[SoundIdentifier.P_Vocal_Jump_4] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player jump 4", .6f);

		SoundDefinitions[SoundIdentifier.P_Vocal_Death_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player death 1", .6f);
		SoundDefinitions[SoundIdentifier.P_Vocal_Death_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player death 2", .6f);
		SoundDefinitions[SoundIdentifier.P_Vocal_Death_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player death 3", .6f);

		SoundDefinitions[SoundIdentifier.P_Vocal_Crushed] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player crushed", .6f);
		SoundDefinitions[SoundIdentifier.P_Vocal_Decap] = new SoundDefinition(SFXCategory.Player, SFXCategory.Vocal, "player decap", .6f);

		//7/5/17 - New Footsteps
		SoundDefinitions[SoundIdentifier.P_FootStep_Dirt_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass1", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Dirt_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass2", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Dirt_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass3", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Dirt_4] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass4", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Dirt_5] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass5", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Dirt_6] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass6", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Dirt_7] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "grass7", .6f);

		SoundDefinitions[SoundIdentifier.P_FootStep_Stone_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone1", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Stone_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone2", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Stone_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone3", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Stone_4] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone4", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Stone_5] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone5", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Stone_6] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone6", .6f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Stone_7] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "stone7", .6f);

		SoundDefinitions[SoundIdentifier.P_FootStep_Mud_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud1", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Mud_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud2", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Mud_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud3", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Mud_4] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud4", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Mud_5] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud5", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Mud_6] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud6", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Mud_7] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "mud7", .7f);

		SoundDefinitions[SoundIdentifier.P_FootStep_Water_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water1", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Water_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water2", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Water_3] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water3", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Water_4] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water4", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Water_5] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water5", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Water_6] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water6", .7f);
		SoundDefinitions[SoundIdentifier.P_FootStep_Water_7] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "water7", .7f);

		//Player Wolf
		SoundDefinitions[SoundIdentifier.PW_Swipe] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_attack_swipe");
		SoundDefinitions[SoundIdentifier.PW_Swipe_Snarl] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_attack_growl");
		SoundDefinitions[SoundIdentifier.PW_Leap_0] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_jump_0");
		SoundDefinitions[SoundIdentifier.PW_Leap_1] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_jump_1");
		SoundDefinitions[SoundIdentifier.PW_Leap_2] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_jump_2");
		// The trailing true appears only on a few entries such as this one. StopSound and
		// FadeOutSound locate a playing source by clip, so any entry can be ended that way.
		SoundDefinitions[SoundIdentifier.PW_Breath] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_breath_loop", .3f, 1, true);
		SoundDefinitions[SoundIdentifier.PW_Footsteps] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_footsteps", .6f);
		SoundDefinitions[SoundIdentifier.PW_Transform] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_wolf_transform");
		SoundDefinitions[SoundIdentifier.PW_UnTransform] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "player_wolf_detransform");
		SoundDefinitions[SoundIdentifier.PW_Hurt] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf_take_damage");
		SoundDefinitions[SoundIdentifier.PW_Death] = new SoundDefinition(SFXCategory.Player, SFXCategory.None, "wolf death");

		//*******************
		// BOSS SFX
		//*******************

		//Evil Banshee
		SoundDefinitions[SoundIdentifier.B_Banshee_Birth] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_birth");
		SoundDefinitions[SoundIdentifier.B_Banshee_ChainToss] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_chaintoss");
		SoundDefinitions[SoundIdentifier.B_Banshee_Death] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_death");
		SoundDefinitions[SoundIdentifier.B_Banshee_Fireball] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_fireball");
		SoundDefinitions[SoundIdentifier.B_Banshee_Hurt] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_hurt");
		SoundDefinitions[SoundIdentifier.B_Banshee_Scream] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_scream");
		SoundDefinitions[SoundIdentifier.B_Banshee_Charge_Up] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_charge_up");
		SoundDefinitions[SoundIdentifier.B_Banshee_Song] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_song",.7f, 1f, true);
		SoundDefinitions[SoundIdentifier.B_Banshee_Explode] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BansheeQueen, "banshee_explode");

		//Root God
		SoundDefinitions[SoundIdentifier.B_Thornton_RootPlugSpawn] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "root_plug_spawn");
		SoundDefinitions[SoundIdentifier.B_Thornton_Burrow] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "thornton_burrow");
		SoundDefinitions[SoundIdentifier.B_Thornton_Dizzy] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "thornton_dizzy");
		SoundDefinitions[SoundIdentifier.B_Thornton_Fall] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "thornton_fall");
		SoundDefinitions[SoundIdentifier.B_Thornton_RollUp] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "thornton_roll_up");
		SoundDefinitions[SoundIdentifier.B_Thornton_Spin] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "thornton_spin");
		SoundDefinitions[SoundIdentifier.B_Thornton_Spin_Loop] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "thornton_spin_loop", .6f, 1.65f, true);
		SoundDefinitions[SoundIdentifier.B_Thornton_SummonRedux] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "thornton_summon_redux");
		SoundDefinitions[SoundIdentifier.B_Thornton_Hello] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "Thorn Beast Hello");
		SoundDefinitions[SoundIdentifier.B_Thornton_Death] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.BillyBob, "Thorn Beast Death");

		//Hogre - Vroll Guard
		SoundDefinitions[SoundIdentifier.B_Hogre_AxeSmash] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "hogre_axe_smash");
		SoundDefinitions[SoundIdentifier.B_Hogre_FireDemon] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "hogre_fire_demon");
		SoundDefinitions[SoundIdentifier.B_Hogre_SkyBolt] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "hogre_sky_bolt");
		SoundDefinitions[SoundIdentifier.B_Hogre_SkyLeap] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "hogre_sky_leap");
		SoundDefinitions[SoundIdentifier.B_Hogre_SkySmash] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "hogre_sky_smash");
		SoundDefinitions[SoundIdentifier.B_Hogre_Summon] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "hogre_summon");
		SoundDefinitions[SoundIdentifier.B_Hogre_Pain] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "Hogre Pain");
		SoundDefinitions[SoundIdentifier.B_Hogre_Grunt_1] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "Hogre Grunt 1");
		SoundDefinitions[SoundIdentifier.B_Hogre_Grunt_2] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "Hogre Grunt 2");
		SoundDefinitions[SoundIdentifier.B_Hogre_Death] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Hogre, "Hogre Death");

		//Mother Beholder
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Death] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_death");
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Damage1] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_damage1", .6f);
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Damage2] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_damage2", .6f);
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Damage3] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_damage3", .6f);
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Shoot] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_firing_balls", .4f);
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Noise1] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_noise", .7f);
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Noise2] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_noise2", .7f);
		SoundDefinitions[SoundIdentifier.B_MotherBeholder_Noise3] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.MotherBeholder, "beholder_noise3");

		//Vroll
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Transform] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_transform");
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Scream] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_scream");
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Land] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_land");
		// Registered under the Environment and Traps categories instead of the boss group around
		// it, and names the same fire_jet file as TRAP_FireJet, with different trailing numbers.
		SoundDefinitions[SoundIdentifier.B_Vroll_ChangeElement_Fire] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "fire_jet", 1f, 1.1f);
		SoundDefinitions[SoundIdentifier.B_Vroll_ChangeElement_Ice] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_frost");
		SoundDefinitions[SoundIdentifier.B_Vroll_Footstep] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_footstep", .6f, .85f);
		SoundDefinitions[SoundIdentifier.B_Vroll_IceBurst] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_ice_burst", .75f);
		SoundDefinitions[SoundIdentifier.B_Vroll_SoulVortex_Loop] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "soul vortex loop", 1, .75f, true);
		SoundDefinitions[SoundIdentifier.B_Vroll_SoulExplode_Loop] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "soul explosion loop", 1, .9f, true);
		SoundDefinitions[SoundIdentifier.B_Vroll_Grunt_1] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll grunt 0");
		SoundDefinitions[SoundIdentifier.B_Vroll_Grunt_2] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll grunt 1");
		SoundDefinitions[SoundIdentifier.B_Vroll_Death] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll death");
		SoundDefinitions[SoundIdentifier.B_Vroll_Laugh] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll laugh");

		//5/26/17 - Soul Vroll Death Noise
		SoundDefinitions[SoundIdentifier.B_Soul_Vroll_Death] = new SoundDefinition(sfx: SFXCategory.Bosses, subSfx: SFXCategory.Vroll, fileName: "soul vroll death");

		//Beast - Vroll Dragon
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_FlapWings] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_flap", .7f);
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Launch_Fireball] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_shoot");
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Fire_Breath] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_fire_breath");
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Fire_Breath_Loop] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_fire_breath_loop", 1f, 1f, true);
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Roar] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_roar");
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Heavy_Breath_Loop] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_heavy_breath", 1f, 1f, true);
		SoundDefinitions[SoundIdentifier.B_Vroll_Dragon_Launch] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Vroll, "vroll_dragon_launch");

		//Imp
		SoundDefinitions[SoundIdentifier.B_VrollGuard_Footstep] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Imp, "Vroll Guard Footstep", .8f);
		SoundDefinitions[SoundIdentifier.B_Imp_Pain_1] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Imp, "Imp Pain 1");
		SoundDefinitions[SoundIdentifier.B_Imp_Pain_2] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Imp, "Imp Pain 2");
		SoundDefinitions[SoundIdentifier.B_Imp_Death] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Imp, "Imp Death");

		//Werebeast
		SoundDefinitions[SoundIdentifier.B_Werebeast_Roar] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Werebeast, "werebeast_roar");
		SoundDefinitions[SoundIdentifier.B_Werebeast_Shot] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Werebeast, "werebeast_shot");
		SoundDefinitions[SoundIdentifier.B_Werebeast_Death] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Werebeast, "werebeast_death");

		//Spider
		SoundDefinitions[SoundIdentifier.B_Spidey_Ascend] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Spidey, "spidey_ascend");
		SoundDefinitions[SoundIdentifier.B_Spidey_Descend] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Spidey, "spidey_descend");
		SoundDefinitions[SoundIdentifier.B_Spidey_Hurt] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Spidey, "spidey_hurt");
		SoundDefinitions[SoundIdentifier.B_Spidey_Spawn_Eggs] = new SoundDefinition(SFXCategory.Bosses, SFXCategory.Spidey, "spidey_spawn_eggs");

		//Enemy SFX
		//Beholder
		SoundDefinitions[SoundIdentifier.E_Beholder_Hello_1] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "beholder hello 1", .75f);
		SoundDefinitions[SoundIdentifier.E_Beholder_Hello_2] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "beholder hello 2", .75f);
		SoundDefinitions[SoundIdentifier.E_Beholder_Hello_3] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "beholder hello 3", .75f);
		SoundDefinitions[SoundIdentifier.E_Beholder_Bullet_Impact] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "beholder_bullet_impact");
		SoundDefinitions[SoundIdentifier.E_Beholder_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "beholder_death", .675f);
		SoundDefinitions[SoundIdentifier.E_BeholderShoot] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "beholder_shoot");

		//Cursed Soul
		SoundDefinitions[SoundIdentifier.E_CursedSoul_Hello_1] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "cursed soul hello 1", .7f);
		SoundDefinitions[SoundIdentifier.E_CursedSoul_Hello_2] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "cursed soul hello 2", .7f);
		SoundDefinitions[SoundIdentifier.E_CursedSoul_Hello_3] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "cursed soul hello 3", .7f);
		SoundDefinitions[SoundIdentifier.E_CursedSoul_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Beholder, "cursed soul death");

		//BloodCrows
		SoundDefinitions[SoundIdentifier.E_BloodCrow_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.BloodCrows, "bloodcrow_death");
		SoundDefinitions[SoundIdentifier.E_BloodCrow_Caw_1] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.BloodCrows, "crow 1");
		SoundDefinitions[SoundIdentifier.E_BloodCrow_Caw_2] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.BloodCrows, "crow 2");
		SoundDefinitions[SoundIdentifier.E_BloodCrow_Caw_3] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.BloodCrows, "crow 3");

		//Enemies
		SoundDefinitions[SoundIdentifier.E_DarkKnight_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.DarkKnight, fileName: "dark_knight_death");
		SoundDefinitions[SoundIdentifier.E_Gargoyle_Attack_0] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Gargoyle, fileName: "gargoyle_attack_0");
		SoundDefinitions[SoundIdentifier.E_Gargoyle_Attack_1] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Gargoyle, fileName: "gargoyle_attack_1");
		SoundDefinitions[SoundIdentifier.E_Gargoyle_Attack_2] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Gargoyle, fileName: "gargoyle_attack_2");
		SoundDefinitions[SoundIdentifier.E_Gargoyle_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Gargoyle, fileName: "gargoyle_death");
		SoundDefinitions[SoundIdentifier.E_Colossus_Hello] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Colossus, fileName: "Colossus hello");
		SoundDefinitions[SoundIdentifier.E_Colossus_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Colossus, fileName: "Colossus death");

		//Bloodhound
		SoundDefinitions[SoundIdentifier.E_BloodHound_Hello] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.HellHound, fileName: "flesh hound hello");
		SoundDefinitions[SoundIdentifier.E_BloodHound_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.HellHound, fileName: "flesh hound death");
		// Uses a Bosses file and its categories for an enemy identifier; only the named pitch is
		// changed from its default.
		SoundDefinitions[SoundIdentifier.E_BloodHound_Breath] = new SoundDefinition(sfx: SFXCategory.Bosses, subSfx: SFXCategory.Vroll, fileName: "vroll_dragon_fire_breath", pitch: 1.3f);

		//3/20/17 - New Enemies
		SoundDefinitions[SoundIdentifier.E_Ghost_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghost_death");
		// A positional number may follow named arguments here because the named ones sit in their
		// own positions; it fills the same fourth slot that the unnamed entries use.
		SoundDefinitions[SoundIdentifier.E_Ghost_Charge] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghost_charge", .8f);
		SoundDefinitions[SoundIdentifier.E_Ghost_Shock] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghost_shock", .8f);
		SoundDefinitions[SoundIdentifier.E_Ghost_GirlLaugh_0] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghostgirllaugh_0", .5f);
		SoundDefinitions[SoundIdentifier.E_Ghost_GirlLaugh_1] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghostgirllaugh_1", .5f);
		SoundDefinitions[SoundIdentifier.E_Ghost_GirlLaugh_2] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghostgirllaugh_2", .5f);
		SoundDefinitions[SoundIdentifier.E_Ghost_Warp] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghostwarp");

		//4/14/17 - Wraith/Ghostwolf
		SoundDefinitions[SoundIdentifier.E_Wraith_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "wraith death");
		SoundDefinitions[SoundIdentifier.E_GhostWolf_Appear] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghost wolf appear", .5f);
		SoundDefinitions[SoundIdentifier.E_GhostWolf_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Ghost, fileName: "ghost wolf death", .9f);


		//3/21/17 - New Hell Hound Sounds
		SoundDefinitions[SoundIdentifier.E_HellHound_Attack] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.HellHound, fileName: "hellhound_attack");
		SoundDefinitions[SoundIdentifier.E_HellHound_Burn] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.HellHound, fileName: "hellhound_burn");
		SoundDefinitions[SoundIdentifier.E_HellHound_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.HellHound, fileName: "hellhound_death");
		SoundDefinitions[SoundIdentifier.E_HellHound_Yelp] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.HellHound, fileName: "hellhound_yelp");

		//Lake Horror
		SoundDefinitions[SoundIdentifier.E_LakeHorror_Attack] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.LakeHorror, fileName: "lake_horror_attack", .4f);
		SoundDefinitions[SoundIdentifier.E_LakeHorror_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.LakeHorror, fileName: "lake_horror_death", .9f);
		SoundDefinitions[SoundIdentifier.E_LakeHorror_Spawn] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.LakeHorror, fileName: "lake_horror_spawn");

		//Red Skeleton
		SoundDefinitions[SoundIdentifier.E_RedSkeleton_AttackSwish] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "red_skeleton_attack_swish");
		SoundDefinitions[SoundIdentifier.E_RedSkeleton_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "red_skeleton_death");
		SoundDefinitions[SoundIdentifier.E_RedSkeleton_Charge] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "red_skeleton_charge");
		SoundDefinitions[SoundIdentifier.E_RedSkeleton_Explode] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "red_skeleton_explode");
		SoundDefinitions[SoundIdentifier.E_RedSkeleton_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "red_skeleton_death");
		SoundDefinitions[SoundIdentifier.E_RedSkeleton_Hello] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "red_skeleton_spawn");

		//12/8/17 - Plague Skellys
		SoundDefinitions[SoundIdentifier.E_PlagueSkelly_Whip] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Skellys, fileName: "plague_skelly_whip");
		SoundDefinitions[SoundIdentifier.E_PlagueSkelly_Hello] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Skellys, fileName: "plague skelly hello");
		SoundDefinitions[SoundIdentifier.E_PlagueSkelly_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Skellys, fileName: "plague skelly death");

		//3/21/17 - New Skelly
		SoundDefinitions[SoundIdentifier.E_FlameGuard_Attack] = new SoundDefinition(sfx: SFXCategory.Player, subSfx: SFXCategory.None, fileName: "player_firesword_combo_b", pitch: .75f);
		SoundDefinitions[SoundIdentifier.E_FlameGuard_Hello] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "flame guard hello");
		SoundDefinitions[SoundIdentifier.E_FlameGuard_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "flame guard death");

		//Skeleton Warrior
		SoundDefinitions[SoundIdentifier.E_SkeletonWarrior_Attack] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_warrior_attack");
		SoundDefinitions[SoundIdentifier.E_SkeletonWarrior_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_warrior_death");
		SoundDefinitions[SoundIdentifier.E_SkeletonWarrior_Spawn] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_warrior_spawn");

		//Skeleton Wizard
		SoundDefinitions[SoundIdentifier.E_SkeletonWizard_Attack] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_wizard_attack");
		SoundDefinitions[SoundIdentifier.E_SkeletonWizard_Death_1] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_wizard_death_1");
		SoundDefinitions[SoundIdentifier.E_SkeletonWizard_Death_2] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_wizard_death_2", .8f);
		SoundDefinitions[SoundIdentifier.E_SkeletonWizard_Hello] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_wizard_hello", .8f);
		SoundDefinitions[SoundIdentifier.E_SkeletonWizard_Fireball_Impact] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Skellys, "skeleton_wizard_fireball_impact");

		//Slime
		SoundDefinitions[SoundIdentifier.E_Slime_Crawl_Loop] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Slimes, fileName: "slime_crawl_loop");
		SoundDefinitions[SoundIdentifier.E_Slime_Death] = new SoundDefinition(sfx: SFXCategory.Enemies, subSfx: SFXCategory.Slimes, fileName: "slime_death");

		//Tentacle Flyer
		SoundDefinitions[SoundIdentifier.E_TentacleFlyer_Hello_1] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.TentacleFlyer, "tentacle flyer hello 1", .85f);
		SoundDefinitions[SoundIdentifier.E_TentacleFlyer_Hello_2] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.TentacleFlyer, "tentacle flyer hello 2", .85f);
		SoundDefinitions[SoundIdentifier.E_TentacleFlyer_Hello_3] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.TentacleFlyer, "tentacle flyer hello 3", .85f);
		SoundDefinitions[SoundIdentifier.E_TentacleFlyer_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.TentacleFlyer, "tentacle_flyer_death");

		//Tyrant
		SoundDefinitions[SoundIdentifier.E_Tyrant_Attack] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Tyrant, "tyrant_attack");
		SoundDefinitions[SoundIdentifier.E_Tyrant_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Tyrant, "tyrant_death");
		SoundDefinitions[SoundIdentifier.E_Tyrant_Burrow] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Tyrant, "tyrant burrow");
		SoundDefinitions[SoundIdentifier.E_Tyrant_Spawn] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Tyrant, "tyrant_spawn");

		//Witch
		SoundDefinitions[SoundIdentifier.E_Witch_Attack] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Witch, "witch_attack");
		SoundDefinitions[SoundIdentifier.E_Witch_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Witch, "witch_death");

		//Witch Caster
		SoundDefinitions[SoundIdentifier.E_WitchCaster_Attack] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Witch, "witch_caster_attack");
		SoundDefinitions[SoundIdentifier.E_WitchCaster_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Witch, "witch_caster_death");
		SoundDefinitions[SoundIdentifier.E_WitchCaster_Hello] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Witch, "witch caster hello");
		SoundDefinitions[SoundIdentifier.E_WitchCaster_Fireball_Impact] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Witch, "witch_caster_fireball_impact");

		//Wolfgard
		SoundDefinitions[SoundIdentifier.E_Wolfgard_Attack] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Wolfgaard, "wolfgard_attack");
		SoundDefinitions[SoundIdentifier.E_Wolfgard_Hello] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Wolfgaard, "wolfgard hello");
		SoundDefinitions[SoundIdentifier.E_Wolfgard_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Wolfgaard, "wolfgard_death");
		SoundDefinitions[SoundIdentifier.E_Wolfgard_DeathCry] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.Wolfgaard, "wolfgard death cry");

		//Wood Spirit
		SoundDefinitions[SoundIdentifier.E_WoodSpirit_Attack] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.WoodSpirit, "wood_spirit_attack");
		SoundDefinitions[SoundIdentifier.E_WoodSpirit_Death] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.WoodSpirit, "wood_spirit_death");

		//Generic Enemy SFX
		SoundDefinitions[SoundIdentifier.E_Egg_Spawn] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.None, "egg spawn", .7f);
		SoundDefinitions[SoundIdentifier.E_Egg_Hatch] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.None, "egg hatch", .6f);
		SoundDefinitions[SoundIdentifier.E_BigSwing_0] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.None, "big swing 1");
		SoundDefinitions[SoundIdentifier.E_BigSwing_1] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.None, "big swing 2");
		SoundDefinitions[SoundIdentifier.E_ChargeUp] = new SoundDefinition(SFXCategory.Enemies, SFXCategory.None, "enemy charge up", .7f);


		//Environment SFX
		SoundDefinitions[SoundIdentifier.ENV_CheckPoint] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "checkpoint_activate", .6f);
		SoundDefinitions[SoundIdentifier.ENV_ChestOpen] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "chest_open");
		SoundDefinitions[SoundIdentifier.ENV_Switch] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "switch", 1, 1.5f);
		SoundDefinitions[SoundIdentifier.ENV_Key] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "keys");
		SoundDefinitions[SoundIdentifier.ENV_DoorOpen] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "env_door_01_open");
		SoundDefinitions[SoundIdentifier.ENV_BloodGulls] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "env_bloodgulls_flyaway");
		SoundDefinitions[SoundIdentifier.ENV_BrambleBush] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "env_bramble_bush");

		//Walls
		SoundDefinitions[SoundIdentifier.ENV_WallBreak_Small] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "wall_break_small");
		SoundDefinitions[SoundIdentifier.ENV_WallBreak_Large] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "wall_break_large");
		SoundDefinitions[SoundIdentifier.ENV_GhostlyWolf] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "ghostly_wolf", 1, 1, true);
		SoundDefinitions[SoundIdentifier.ENV_Tower_Collapse] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "tower collapse start");
		SoundDefinitions[SoundIdentifier.ENV_Tower_Collapse_Loop] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "tower collapse loop", .475f, 1, true);

		SoundDefinitions[SoundIdentifier.ENV_Stone_Door] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "stone door");
		SoundDefinitions[SoundIdentifier.ENV_Ball_Release] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "ball_release");
		SoundDefinitions[SoundIdentifier.ENV_Platform_Collapse] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "platform collapse");
		SoundDefinitions[SoundIdentifier.ENV_Door_Creak] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "creaking door");

		// Sewers
		SoundDefinitions[SoundIdentifier.ENV_Tunnel] = new SoundDefinition(SFXCategory.Environment, SFXCategory.None, "ENV_tunnel");

		//Trap SFX
		SoundDefinitions[SoundIdentifier.TRAP_AcidSplash] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "acid_trap_splash");
		SoundDefinitions[SoundIdentifier.TRAP_Leech] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "leech_trap");

		// 3/21/17 - Redux Traps
		SoundDefinitions[SoundIdentifier.TRAP_HorizonalCrush] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "horizontal_crush_trap Redux");
		SoundDefinitions[SoundIdentifier.TRAP_VerticalCrush] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "vertical_crush_trap Redux");

		SoundDefinitions[SoundIdentifier.TRAP_Pendulum_Swing] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "pendulum_trap_swing");
		SoundDefinitions[SoundIdentifier.TRAP_SewerCrush] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "sewer_crush_trap", .6f);
		SoundDefinitions[SoundIdentifier.TRAP_Spike_0] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "spike_0", .6f);
		SoundDefinitions[SoundIdentifier.TRAP_Spike_1] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "spike_1", .6f);
		SoundDefinitions[SoundIdentifier.TRAP_Spike_2] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "spike_2", .6f);
		SoundDefinitions[SoundIdentifier.TRAP_FireJet] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Traps, "fire_jet", .85f);

		//Item SFX
		SoundDefinitions[SoundIdentifier.ITEM_Heart] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Items, "item_heart");
		SoundDefinitions[SoundIdentifier.ITEM_Mana] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Items, "item_mana");
		SoundDefinitions[SoundIdentifier.ITEM_ManaHP] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Items, "item_manahp");

		//V3.8 - Mana Orb
		SoundDefinitions[SoundIdentifier.ITEM_ManaOrb_Small] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Items, "mana_orb", 1, 1.25f);
		// Small and large orbs name the same file and differ only in the second number.
		SoundDefinitions[SoundIdentifier.ITEM_ManaOrb_Large] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Items, "mana_orb", 1, 1f);

		//1/12/18 - Talisman active has its own sound player.
		SoundDefinitions[SoundIdentifier.ITEM_Talisman_Active] = new SoundDefinition(SFXCategory.Environment, SFXCategory.Items, "talisman active", 1, 1.2f, true);

		//UI SFX
		SoundDefinitions[SoundIdentifier.UI_DialogueSkip] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "dialogue_skip");
		SoundDefinitions[SoundIdentifier.UI_LetterType] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "letter_type");

		SoundDefinitions[SoundIdentifier.UI_MenuCancel] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "menu_cancel");
		SoundDefinitions[SoundIdentifier.UI_MenuEnter] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "menu_enter");
		SoundDefinitions[SoundIdentifier.UI_MenuMove] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "menu_move");
		SoundDefinitions[SoundIdentifier.UI_MenuMoveGuitar] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "menu_move_guitar");
		SoundDefinitions[SoundIdentifier.UI_MenuSelect] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "menu_select");
		SoundDefinitions[SoundIdentifier.UI_Pause] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "pause_game");

		//12/4/16 - Added UI_Back / UI_MenuSide as a audition candidate for overworld menu switching.
		SoundDefinitions[SoundIdentifier.UI_Back] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "menu_back");
		SoundDefinitions[SoundIdentifier.UI_MenuSide] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "menu_movementwet");

		//HeartBeat for critical health
		SoundDefinitions[SoundIdentifier.UI_HeartBeat] = new SoundDefinition(SFXCategory.UI, SFXCategory.None, "heartbeat");

		//Impact SFX
		SoundDefinitions[SoundIdentifier.I_Hit_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "hit_1", .5f);
		// The four hit entries are what ImpactSounds draws from; the positive, impact, fail, bone,
		// ghost and stone groups below feed the other variant arrays in the same way.
		SoundDefinitions[SoundIdentifier.I_Hit_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "hit_2", .5f);
		SoundDefinitions[SoundIdentifier.I_Hit_3] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "hit_3", .5f);
		SoundDefinitions[SoundIdentifier.I_Hit_4] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "hit_4", .5f);

		//9/30/17 - Positive hit sounds when player performs a special attack
		SoundDefinitions[SoundIdentifier.I_Hit_Positive_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "hit positive 1", .22f);
		SoundDefinitions[SoundIdentifier.I_Hit_Positive_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "hit positive 2", .22f);
		SoundDefinitions[SoundIdentifier.I_Hit_Positive_3] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "hit positive 3", .22f);

		SoundDefinitions[SoundIdentifier.I_Impact_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "impact_1", .5f);
		SoundDefinitions[SoundIdentifier.I_Impact_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "impact_2", .5f);
		SoundDefinitions[SoundIdentifier.I_Impact_3] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "impact_3", .5f);
		SoundDefinitions[SoundIdentifier.I_Impact_4] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "impact_4", .5f);
		SoundDefinitions[SoundIdentifier.I_Impact_5] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "impact_5", .5f);
		SoundDefinitions[SoundIdentifier.I_Impact_6] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "impact_6", .5f);
		SoundDefinitions[SoundIdentifier.I_Fail_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "fail_impact_1", .6f);
		SoundDefinitions[SoundIdentifier.I_Fail_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "fail_impact_2", .6f);
		SoundDefinitions[SoundIdentifier.I_Fail_3] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "fail_impact_3", .6f);
		SoundDefinitions[SoundIdentifier.I_Bones_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "bone_impact_1", .5f);
		SoundDefinitions[SoundIdentifier.I_Bones_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "bone_impact_2", .5f);
		SoundDefinitions[SoundIdentifier.I_Bones_3] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "bone_impact_3", .5f);
		SoundDefinitions[SoundIdentifier.I_Bones_4] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "bone_impact_4", .5f);
		SoundDefinitions[SoundIdentifier.I_Bones_5] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "bone_impact_5", .5f);
		SoundDefinitions[SoundIdentifier.I_Ghost_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "ghost_impact_1", .5f);
		SoundDefinitions[SoundIdentifier.I_Ghost_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "ghost_impact_2", .5f);
		SoundDefinitions[SoundIdentifier.I_Ghost_3] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "ghost_impact_3", .5f);
		SoundDefinitions[SoundIdentifier.I_Ghost_4] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "ghost_impact_4", .5f);
		SoundDefinitions[SoundIdentifier.I_Stone_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "stone_impact_1", .5f);
		SoundDefinitions[SoundIdentifier.I_Stone_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "stone_impact_2", .5f);
		SoundDefinitions[SoundIdentifier.I_Stone_3] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "stone_impact_3", .5f);
		SoundDefinitions[SoundIdentifier.I_Stone_4] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "stone_impact_4", .5f);
		SoundDefinitions[SoundIdentifier.I_Impact_Skeleton] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "impact_skeleton");
		SoundDefinitions[SoundIdentifier.I_Impact_Squishy] = new SoundDefinition(sfx: SFXCategory.Impacts, subSfx: SFXCategory.None, fileName: "impact_squishy");

		SoundDefinitions[SoundIdentifier.I_Player_Damaged_1] = new SoundDefinition(sfx: SFXCategory.Impacts, subSfx: SFXCategory.None, fileName: "player damaged 1", .85f);
		SoundDefinitions[SoundIdentifier.I_Player_Damaged_2] = new SoundDefinition(sfx: SFXCategory.Impacts, subSfx: SFXCategory.None, fileName: "player damaged 2", .85f);
		SoundDefinitions[SoundIdentifier.I_Player_Damaged_3] = new SoundDefinition(sfx: SFXCategory.Impacts, subSfx: SFXCategory.None, fileName: "player damaged 3", .85f);

		SoundDefinitions[SoundIdentifier.I_Glass_Break] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "glass_break", .85f);
		SoundDefinitions[SoundIdentifier.I_Sploosh] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "sploosh");
		SoundDefinitions[SoundIdentifier.I_Smash_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "smash 1");
		SoundDefinitions[SoundIdentifier.I_Smash_2] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "smash 2");
		// Names the same file as I_Smash_1 and changes only the trailing numbers.
		SoundDefinitions[SoundIdentifier.I_Smash_Lite] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "smash 1", 1f, 1.5f);//8/3/16 - Used on ice blocks and small fails
		SoundDefinitions[SoundIdentifier.I_Plasma_0] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "plasma_impact_0", .75f);
		SoundDefinitions[SoundIdentifier.I_Plasma_1] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "plasma_impact_1");
		SoundDefinitions[SoundIdentifier.I_Energy_Destroy] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "energy_destroy", .6f);
		SoundDefinitions[SoundIdentifier.I_Critical_Hit] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "critical_hit");

		//Brutal Attack
		SoundDefinitions[SoundIdentifier.I_Brutal] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "brutal attack impact", .85f);

		//Explosion
		SoundDefinitions[SoundIdentifier.I_Explosion] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "explosion", .72f);

		//Fireball
		SoundDefinitions[SoundIdentifier.I_Fireball] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "fireball_impact", .85f);

		//2/9/18 - New Head Strike
		SoundDefinitions[SoundIdentifier.I_HeadStrike] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "head_strike", .45f);

		//3/22/18 - V3.7 New Intro Impact
		SoundDefinitions[SoundIdentifier.I_Dramatic] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "dramatic hit");

		//7/5/18 - Mega Gore Spawn
		SoundDefinitions[SoundIdentifier.I_MegaGore] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "mega gore");

		//1/9/20 - Mana Steal SFX
		SoundDefinitions[SoundIdentifier.I_ManaSteal] = new SoundDefinition(SFXCategory.Impacts, SFXCategory.None, "mana steal", 1, 1.05f);

		//NPC SFX
		SoundDefinitions[SoundIdentifier.NPC_Warp_0] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 0");
		// NPC_Warp_0 is the warp that LateUpdate plays for PlayWarpSoundThisFrame; the other warp
		// entries are not used by this class.
		SoundDefinitions[SoundIdentifier.NPC_Warp_1] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 1");
		SoundDefinitions[SoundIdentifier.NPC_Warp_2] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 2");
		SoundDefinitions[SoundIdentifier.NPC_Warp_3] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 3");
		SoundDefinitions[SoundIdentifier.NPC_Warp_4] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 4");
		SoundDefinitions[SoundIdentifier.NPC_Warp_5] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 5", .65f);
		SoundDefinitions[SoundIdentifier.NPC_Warp_6] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 6");
		SoundDefinitions[SoundIdentifier.NPC_Warp_7] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 7");
		SoundDefinitions[SoundIdentifier.NPC_Warp_8] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 8");
		SoundDefinitions[SoundIdentifier.NPC_Warp_9] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 9", .7f);
		SoundDefinitions[SoundIdentifier.NPC_Warp_10] = new SoundDefinition(SFXCategory.NPC, SFXCategory.None, "warp 10");

		//Cutscene SFX
		SoundDefinitions[SoundIdentifier.CS_GraspSword] = new SoundDefinition(SFXCategory.Cutscene, SFXCategory.None, "grasp sword");
		SoundDefinitions[SoundIdentifier.CS_Willowisp] = new SoundDefinition(SFXCategory.Cutscene, SFXCategory.None, "willowisp", .6f, .8f);
		SoundDefinitions[SoundIdentifier.CS_GhostMoves] = new SoundDefinition(SFXCategory.Cutscene, SFXCategory.None, "ghostmoves");
		SoundDefinitions[SoundIdentifier.CS_Resurrected] = new SoundDefinition(SFXCategory.Cutscene, SFXCategory.None, "resurrected");

		//6/7/17 - Dark Matter
		SoundDefinitions[SoundIdentifier.CS_DarkMatter] = new SoundDefinition(SFXCategory.Cutscene, SFXCategory.None, "dark matter");

		//Headbang Song
		SoundDefinitions[SoundIdentifier.CS_Headbang_Song] = new SoundDefinition(SFXCategory.Cutscene, SFXCategory.None, "Headbang Song", .45f);

		// Clips are loaded only after every entry is in, with one LoadAudioClip call per
		// definition, so Initiate bears all the loading cost up front, before the pool is built.
		foreach(SoundDefinition soundDef in SoundDefinitions.Values)
		{
			soundDef.LoadAudioClip();
		}
	}

	/// <summary>
	/// Finds the pool source currently playing this identifier's clip. List.Find returns the first
	/// match in list order, or null when none matches, and a source that has finished playing no
	/// longer counts. The match is made by clip, not by identifier.
	/// </summary>
	private SoundAudioSource SoundAudioSourceForSound(SoundIdentifier soundId)
	{
		SoundDefinition soundDef = SoundDefinitions[soundId];

		SoundAudioSource soundAudioSource = SoundAudioSources.Find((SoundAudioSource audioSource)=> { return (audioSource.AudioSource.isPlaying && audioSource.AudioSource.clip == soundDef.AudioClip);});

		return soundAudioSource;
	}
}
