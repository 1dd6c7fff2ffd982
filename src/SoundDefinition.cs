/*
 * Describes one sound effect: its clip, volume, pitch and looping, and where its clip lives under
 * Resources. LoadAudioClip builds a folder path from one or two categories through GetCategoryStr,
 * adds the file name and stores the loaded clip in AudioClip. Callers may also set AudioClip
 * directly, as AmbientSounds does.
 */
using UnityEngine;

public class SoundDefinition {

	public float Volume { 
		get; 
		private set; 
	}

	public float Pitch { 
		get; 
		private set; 
	}

	public string FileName { 
		get; 
		private set; 
	}
	
	public bool IsLooping { 
		get; 
		private set; 
	}
	
	private SFXCategory CategoryA { 
		get; 
		set; 
	}
	
	private SFXCategory CategoryB { 
		get; 
		set; 
	}

	public AudioClip AudioClip { 
		get; 
		set; 
	}

	/// <summary>
	/// The second category is an optional sub-folder that SFXCategory.None skips in LoadAudioClip;
	/// by default volume and pitch are 1 and looping is off.
	/// </summary>
	public SoundDefinition(SFXCategory sfx, SFXCategory subSfx, string fileName, 
				    float volume = 1.0f, float pitch = 1.0f, bool needsLooping = false) {
		Volume = volume;
		FileName = fileName;
		Pitch = pitch;
		IsLooping = needsLooping;
		CategoryA = sfx;
		CategoryB = subSfx;
	}

	/// <summary>
	/// Maps a category to its folder name, which may contain spaces such as "Hell Hound";
	/// categories not listed, None among them, give null.
	/// </summary>
	private string GetCategoryStr(SFXCategory category) {
		switch (category) {
		case SFXCategory.Bosses:
			return "Bosses";
		case SFXCategory.BansheeQueen:
			return "Banshee Queen";
		case SFXCategory.BillyBob:
			return "Billy Bob";	
		case SFXCategory.Hogre:
			return "Hogre";
		case SFXCategory.Spidey:
			return "Spidey";	
		case SFXCategory.Enemies:
			return "Enemies";
		case SFXCategory.Beholder:
			return "Beholder";
		case SFXCategory.BloodCrows:
			return "Blood Crows";
		case SFXCategory.DarkKnight:
			return "Dark Knight";
		case SFXCategory.Gargoyle:
			return "Gargoyle";
		case SFXCategory.Ghost:
			return "Ghost";
		case SFXCategory.HellHound:
			return "Hell Hound";
		case SFXCategory.LakeHorror:
			return "Lake Horror";
		case SFXCategory.Skellys:
			return "Skellys";
		case SFXCategory.Slimes:
			return "Slimes";
		case SFXCategory.TentacleFlyer:
			return "Tentacle Flyer";
		case SFXCategory.Tyrant:
			return "Tyrant";
		case SFXCategory.Witch:
			return "Witch";
		case SFXCategory.Wolfgaard:
			return "Wolfgaard";
		case SFXCategory.WoodSpirit:
			return "Wood Spirit";
		case SFXCategory.Environment:
			return "Environment";
		case SFXCategory.Items:
			return "Items";
		case SFXCategory.Traps:
			return "Traps";
		case SFXCategory.Impacts:
			return "Impacts";
		case SFXCategory.NPC:
			return "NPC";
		case SFXCategory.Player:
			return "Player";
		case SFXCategory.UI:
			return "UI";
		case SFXCategory.MotherBeholder:
			return "Mother Beholder";
		case SFXCategory.Vroll:
			return "Vroll";
		case SFXCategory.Cutscene:
			return "Cutscene";
		case SFXCategory.Imp:
			return "Imp";
		case SFXCategory.Werebeast:
			return "Werebeast";
		case SFXCategory.Colossus:
			return "Colossus";
		case SFXCategory.Vocal:
			return "Vocal";
		default :
			return null;
		}
	}

	/// <summary>
	/// For example Enemies with sub-category Ghost gives the folder "Audio/SFX/Enemies/Ghost/", to
	/// which FileName is appended.
	/// </summary>
	public void LoadAudioClip() {
		string directory = "Audio/SFX/" + GetCategoryStr(CategoryA) + "/";
		if (CategoryB != SFXCategory.None) {
			directory += GetCategoryStr(CategoryB) + "/";
		}
		// Resources.Load returns null when nothing exists at the path, which leaves AudioClip
		// null.
		AudioClip clip = (AudioClip) Resources.Load(directory + FileName, typeof(AudioClip));
		AudioClip = clip;
	}
} 
