/*
 * Drives event scripts and scripted scenes through the running game and checks what the player
 * sees and hears. A test boots a scene, builds script items with Item and hands them to Touch,
 * which sets off the script by putting it on the player. Frames then run, and assertions read the
 * dialogue box, spawned objects, played clips and loaded scenes. Other tests set save data and
 * load a scene again so that its own scene script runs. Every test ends with AssertNoScriptErrors,
 * so any exception the game logged fails it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Op = EventScriptItem.EventScriptInstruction;

// JOBS A8 event scripts and cutscenes.
public class EventTests : GameTest
{
	/// <summary>
	/// Unset parameters stay null or zero, so each call below names only the fields its instruction
	/// is given, such as one object for ActivateObject or one string for ShowTutorialText.
	/// </summary>
	static EventScriptItem Item(Op op, GameObject a = null, GameObject b = null, float f = 0f, string s = null)
	{
		return new EventScriptItem { Instruction = op, ObjectParam1 = a, ObjectParam2 = b, FloatParam = f, StringParam = s };
	}

	/// <summary>An event script placed away from the player, then moved onto her so that she walks into it.</summary>
	void Touch(params EventScriptItem[] items)
	{
		EventScript script = Spawn<EventScript>(Player.transform.position.x + 4f, 0f);
		script.EventScriptList = new List<EventScriptItem>(items);
		// The list is in place for a frame while the script is still 4 units away, so it is set
		// before the player can overlap it.
		Frames(1);
		script.transform.position = Player.transform.position;
		Frames(2);
	}

	static GameObject Marker(string name, bool active)
	{
		GameObject go = new GameObject(name);
		// The chosen active state lets a test use the object as a flag: one made inactive shows,
		// by turning active, that an ActivateObject item ran.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Looked up by tag on every read, so it follows whatever dialogue box the current scene holds;
	/// with none tagged, GetComponent is called on null and throws.
	/// </summary>
	static DialogueBox Dialogue { get { return GameObject.FindWithTag("Dialogue").GetComponent<DialogueBox>(); } }

	[Fact]
	public void TextShowsItsTimeButBackdropTextWaitsForAPressThenTheScriptGoesOn()
	{
		Boot(Constants.Scenes.BloodGrounds);
		GameObject after = Marker("After", false);
		GameObject portrait = Marker("Hag Portrait", true);
		// The sprite's name is what the dialogue box's left icon is compared with below.
		portrait.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "hag" };
		// The tutorial text's number travels as the string "16", and the same number goes to
		// GetTutorialText below to get the expected text.
		Touch(Item(Op.ShowText, portrait, f: 2f, s: "Listen."), Item(Op.ShowDialogueBackdrop), Item(Op.ShowTutorialText, s: "16"),
			Item(Op.HideDialogueBackdrop), Item(Op.ActivateObject, after));
		Tap(KeyCode.W);
		Frames(60);
		Assert.Equal("Listen.", Dialogue.Text.text);
		Assert.Equal("hag", Dialogue.transform.Find("Left Icon").GetComponent<UnityEngine.UI.Image>().sprite.name);
		// Long after the two-second line the box must still be up with the tutorial text, because
		// backdrop text waits for a press and not for a time.
		Frames(370);
		Assert.True(Dialogue.IsActive);
		Assert.Equal(Script.Tutorial.GetTutorialText(16, Stage.InputManager).TextStr, Dialogue.Text.text);
		// Return is the press the tutorial text waits for; the hidden box and the activated marker
		// then show the script ran to its last item.
		Tap(KeyCode.Return);
		Frames(30);
		Assert.False(Dialogue.IsActive);
		Assert.True(after.activeSelf);

		// The backdrop hidden and at once shown again stays up.
		Touch(Item(Op.ShowDialogueBackdrop), Item(Op.HideDialogueBackdrop), Item(Op.ShowDialogueBackdrop));
		Frames(60);
		Assert.True(Dialogue.IsActive);
		Assert.True(Dialogue.transform.Find("Dialogue Backdrop").gameObject.activeSelf);
		AssertNoScriptErrors();
	}

	[Fact]
	public void FrozenUntilTheEnemyDiesThenSpawnsAndPlaysASongAndASound()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Enemy crawler = Spawn<Crawler>(7f, 0f);
		GameObject point = Marker("Point", true);
		point.transform.position = new Vector3(5f, 1f, 0f);
		GameObject song = Marker("Torn From Light", true);
		// The sound's clip is held by the first object's AudioSource and played on the second's.
		GameObject bell = Marker("Bell", true);
		bell.AddComponent<AudioSource>().clip = new AudioClip { name = "bell_toll" };
		GameObject speaker = Marker("Speaker", true);
		speaker.AddComponent<AudioSource>();
		// The player stays frozen while WaitForEnemyToDie holds up the list, so every later item,
		// the unfreeze included, runs only once the crawler is gone.
		Touch(Item(Op.FreezePlayer), Item(Op.WaitForEnemyToDie, crawler.gameObject), Item(Op.UnfreezePlayer),
			Item(Op.SpawnObject, Prefabs.ForClass("ItemMana"), point), Item(Op.PlaySound, bell, speaker), Item(Op.PlaySong, song));
		float x = Player.transform.position.x;
		Hold(KeyCode.LeftArrow, 40);
		// Forty frames of holding left move her by less than the two-decimal tolerance, which
		// shows the freeze holds.
		Assert.Equal(x, Player.transform.position.x, 2);
		crawler.ApplyDamage(new DamageCoinData { iDamageAmount = 500, bIsOwnedByPlayer = true, xDirection = 1 });
		Frames(5);
		// The mana item must appear at the point marker's position, 5 and 1.
		Assert.Equal(new Vector3(5f, 1f, 0f), Find<ItemMana>().transform.position);
		Hold(KeyCode.LeftArrow, 60);
		Assert.True(Player.transform.position.x < x - 0.3f);
		Assert.Contains("bell_toll", Played());
		// The song is named by the marker object's name, and the test expects that name on the
		// clip of the SoundPlayer's music source.
		Assert.Equal("Torn From Light", GameObject.Find("SoundPlayer/music").GetComponent<AudioSource>().clip.name);
		AssertNoScriptErrors();
	}

	[Fact]
	public void TheWolfWoodsRunTurnsThePlayerIntoTheWolfAndBackToHuman()
	{
		Boot(Constants.Scenes.WolfWoods);
		// The checkpoint is set after the first boot and the scene is loaded again, so the stage
		// starts from checkpoint 4.
		CurrentGameData.CheckPointCurrent = 4;
		SceneManager.LoadScene(Constants.Scenes.WolfWoods);
		Frames(30);
		PlayableCharacter human = Player;
		// Clears the clips from loading, so the later check sees only clips from the run.
		Played();
		Hold(KeyCode.RightArrow, 300);
		Frames(30);
		Assert.False(human.gameObject.activeSelf);
		PlayerBeast beast = Find<PlayerBeast>();
		Assert.Same(beast, Player);
		Assert.Equal(400, beast.HP);
		Assert.Contains("player_wolf_transform", Played());
		Assert.InRange(beast.transform.position.x, 41.9f, 42.2f);
		Hold(KeyCode.RightArrow, 200);
		Frames(60);
		Assert.Equal(5, CurrentGameData.CheckPointCurrent);
		// A destroyed Unity object compares as false, so this checks that the beast is gone and
		// not just hidden.
		Assert.False(beast);
		Assert.True(human.gameObject.activeSelf);
		Assert.Same(human, Player);
		float x = human.transform.position.x;
		Assert.InRange(x, 47f, 48f);
		Hold(KeyCode.RightArrow, 30);
		Assert.True(human.transform.position.x > x + 0.3f, "the player walks on");
		AssertNoScriptErrors();
	}

	[Fact]
	public void IntroCutsceneRunsToTheFirstLevelIntro()
	{
		Boot(Constants.Scenes.Intro);
		Frames(360);
		List<string> played = Played();
		Assert.Contains("Ashes Of The Scarlet Pearl", played);
		Assert.Contains("resurrected", played);
		// Loaded lists the scenes in the order they were loaded, so its last entry is where the
		// intro ended.
		Assert.Equal(Constants.Scenes.LevelIntro, SceneManager.Loaded.Last());
		Assert.Equal(StageType.BLOOD_GROUNDS, CurrentGameData.UpcomingStage);
		AssertNoScriptErrors();
	}

	[Fact]
	public void EndingSetsUpVrollsFormOnArrival()
	{
		Boot(Constants.Scenes.VrollsCastle);
		// Form 2 is set before the scene is loaded again so the ending reads it on arrival; the
		// test expects only the soul object shown and the spirit's name on the boss meter.
		CurrentGameData.VrollFormCurrent = 2;
		SceneManager.LoadScene(Constants.Scenes.VrollsCastle);
		Frames(30);
		Ending ending = Find<Ending>();
		Assert.True(ending.SoulVrollObj.activeSelf);
		Assert.False(ending.LordVrollObj.activeSelf);
		// The dragon object is fetched by its field name through Build.Get and cast.
		Assert.False(((GameObject)Build.Get(ending, "DragonVrollObj")).activeSelf);
		Hold(KeyCode.RightArrow, 120);
		Frames(90);
		Assert.Equal("Spirit of Vroll", Find<BossHealthMeter>().GetComponentInChildren<UnityEngine.UI.Text>().text);
		AssertNoScriptErrors();
	}

	[Fact]
	public void SkullPubEventsHappenOnceEachAndSave()
	{
		Boot(Constants.Scenes.Title);
		// The current slot's save file in the test's own data folder: SlainData, the slot number,
		// then .dat.
		string slot = Path.Combine(DataDir, "SlainData" + CurrentGameData.SaveSlot + ".dat");
		for (int i = 0; i < 2; i++)
		{
			// Arriving from a save (the hub then saves only for its event).
			File.Delete(slot);
			// With the save just deleted, File.Exists below shows whether this pass saved;
			// SkullPubEvent is set to 2 on both passes, yet the second pass must see no trigger,
			// no Hag and no save.
			CurrentGameData.SkullPubEvent = 2;
			CurrentGameData.IsLoadingIntoScene = true;
			SceneManager.LoadScene(Constants.Scenes.TheSkullPub);
			Frames(10);
			GameObject highlands = (GameObject)Build.Get(Find<SkullPubEvents>(), "TriggerClearedHighlands");
			Assert.Equal(i == 0, highlands.activeSelf);
			Assert.Equal(i == 0, Find<Hag>() != null);
			Assert.Equal(i == 0, File.Exists(slot));
			// Both passes leave the field at 0, so the once-only rule can't rest on that field
			// alone.
			Assert.Equal(0, CurrentGameData.SkullPubEvent);
		}
		AssertNoScriptErrors();
	}
}
