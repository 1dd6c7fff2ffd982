/*
 * Checks how the game moves between scenes: the first screen, the title, the intro, each stage's
 * level intro, the stages and the hub. It also covers pausing, portals and freeze frames. Each
 * test boots a scene and then advances in frames, feeding keys or calling Stage directly. It then
 * asserts the scene index, the open menu type, the values in CurrentGameData and the achievements
 * unlocked. Played() returns the sounds heard since its last call, so a bare call clears the list
 * before the step under test.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SceneFlowTests : GameTest
{
	static int Scene { get { return SceneManager.CurrentIndex; } }

	/// <summary>
	/// Null when no menu is open, so tests can assert that no menu is showing.
	/// </summary>
	static MenuType? Menu { get { return Stage.UISystem.MenuCurrent != null ? Stage.UISystem.MenuCurrent.MenuType : (MenuType?)null; } }

	[Fact]
	public void FirstScreenLeadsToTitleAndNewGameRunsIntroLevelIntroAndFirstStage()
	{
		// The extra 60 frames let the first screen pass on its own to the title.
		Boot(Constants.Scenes.GameIntro, 60);
		Assert.Equal(Constants.Scenes.Title, Scene);
		Assert.Equal(MenuType.TITLE, Menu);

		Tap(KeyCode.Return);
		Frames(30);
		Assert.Equal(MenuType.NEW_GAME, Menu);
		Tap(KeyCode.Return);
		Frames(100);
		Assert.Equal(Constants.Scenes.Intro, Scene);
		Assert.False(Stage.UISystem.PlayerHUD.gameObject.activeSelf);
		// The player HUD stays hidden during the intro while its music plays.
		Assert.Contains("Ashes Of The Scarlet Pearl", Played());

		Frames(400);
		Assert.Equal(Constants.Scenes.LevelIntro, Scene);
		// New game sets BLOOD_GROUNDS as the upcoming stage before the level intro is shown.
		Assert.Equal(StageType.BLOOD_GROUNDS, CurrentGameData.UpcomingStage);
		Assert.Equal(MenuType.LEVEL_INTRO, Menu);

		Tap(KeyCode.Return);
		Frames(100);
		Assert.Equal(Constants.Scenes.BloodGrounds, Scene);
		Assert.Equal(StageType.BLOOD_GROUNDS, CurrentGameData.StageCurrent);
		Assert.Contains("Therions Rise", Played());
		Assert.NotNull(Player);
		AssertNoScriptErrors();
	}

	[Fact]
	public void PauseInTheIntroSkipsToTheLevelIntroInsteadOfPausing()
	{
		Boot(Constants.Scenes.Intro);
		// Escape opens no menu here; 60 frames later the scene has moved on to the level intro.
		Tap(KeyCode.Escape);
		Assert.Null(Menu);
		Frames(60);
		Assert.Equal(Constants.Scenes.LevelIntro, Scene);
		Assert.Equal(StageType.BLOOD_GROUNDS, CurrentGameData.UpcomingStage);
	}

	[Fact]
	public void WalkingPastTheLastCheckpointEndsTheStage()
	{
		// From its start at a run: past the spikes unharmed, through the hive without mana and to its end without a death.
		Boot(Constants.Scenes.BloodGrounds);
		// Clears the sounds from booting, so the later ENV_tunnel check sees only the run.
		Played();
		Hold(KeyCode.RightArrow, 2500);
		Frames(60);
		Assert.Equal(Constants.Scenes.LevelIntro, Scene);
		Assert.Equal(StageType.BLOOD_TOWER, CurrentGameData.UpcomingStage);
		Assert.True(CurrentGameData.BloodGroundsCleared);
		// Finishing a stage sets the checkpoint back to 0 and makes BLOOD_TOWER the upcoming
		// stage.
		Assert.Equal(0, CurrentGameData.CheckPointCurrent);
		Assert.Contains("ENV_tunnel", Played());
		// The order matters in this assertion: the achievements must be unlocked in the order they
		// are met along the stage.
		Assert.Equal(new[] { AchievementType.AVOIDED_SPIKES, AchievementType.HIVE_CLEARED_NO_MANA_USE, AchievementType.BLOODGROUNDS_NO_DEATHS },
			SteamStatsAndAchievements.Unlocked);

		// Stopping on the spikes kills her; from the first checkpoint on, with a mana spirit in the hive, neither is earned.
		Boot(Constants.Scenes.BloodGrounds);
		SteamStatsAndAchievements.Unlocked.Clear();
		Input.SetKey(KeyCode.RightArrow, true);
		// Walks right for at most 600 frames and stops once x reaches 12.85, on the spikes.
		for (int i = 0; i < 600 && Player.Position.x < 12.85f; i++)
		{
			Frames(1);
		}
		Input.SetKey(KeyCode.RightArrow, false);
		Frames(60);
		Assert.True(Player.IsDead);
		Frames(300);
		// Respawn after death puts the player at checkpoint 1.
		Assert.Equal(1, CurrentGameData.CheckPointCurrent);
		Input.SetKey(KeyCode.RightArrow, true);
		// Walks on to x 28 for at most 1200 frames, then taps Q there before the rest of the run.
		for (int i = 0; i < 1200 && Player.Position.x < 28f; i++)
		{
			Frames(1);
		}
		Tap(KeyCode.Q);
		Hold(KeyCode.RightArrow, 1500);
		Frames(60);
		Assert.Equal(Constants.Scenes.LevelIntro, Scene);
		// This time only DIED_ONCE and AVOIDED_SPIKES are unlocked, in that order.
		Assert.Equal(new[] { AchievementType.DIED_ONCE, AchievementType.AVOIDED_SPIKES }, SteamStatsAndAchievements.Unlocked);
		AssertNoScriptErrors();
	}

	[Fact]
	public void ATowersBossKilledLeadsThroughTheHeadbangToTheHub()
	{
		// Climbed from its start without a hit: the Blood Tower's hound and pit achievements as the arena is reached.
		Boot(Constants.Scenes.BloodTower);
		Hold(KeyCode.RightArrow, 1800);
		// Both achievements are unlocked by the time the arena is reached, before the boss is
		// touched.
		Assert.Equal(new[] { AchievementType.BLOODTOWER_NO_HOUND_DAMAGE, AchievementType.BLOODTOWER_NO_PIT_DEATH }, SteamStatsAndAchievements.Unlocked);
		Frames(90);
		ThornBeast beast = Find<ThornBeast>();
		Assert.NotNull(Find<BossHealthMeter>());
		// Setting HP to 1 makes the 20-point hit lethal.
		beast.HP = 1;
		beast.ApplyDamage(Hit(beast, 20));
		Frames(20);
		Played();
		Tap(KeyCode.W);
		// The W tap straight after the kill starts the HeadbangCS state and turns off stage input.
		Assert.IsType<HeadbangCS>(Player.State);
		Assert.False(Stage.InputsActive);
		Frames(40);
		Assert.Contains("Headbang Song", Played());
		Assert.Equal(Color.red, Stage.AmbientController.AmbientColour);
		Frames(400);
		Assert.True(OverallGameData.ThornBeast_HeadBanged);
		// This file carries no slot number, unlike the per-slot SlainDataN.dat files.
		Assert.True(File.Exists(Path.Combine(DataDir, "SlainData.dat")));
		Frames(120);
		Assert.Equal(Constants.Scenes.TheSkullPub, Scene);
		Assert.True(CurrentGameData.BloodTowerCleared);
		AssertNoScriptErrors();
	}

	[Fact]
	public void GoToNextSceneOffAStageLeadsToTheTitle()
	{
		Boot(Constants.Scenes.LevelIntro);
		// Called from the level intro, it leads to the title and not to a stage.
		Stage.GoToNextScene();
		Frames(90);
		Assert.Equal(Constants.Scenes.Title, Scene);
		AssertNoScriptErrors();
	}

	[Fact]
	public void HubStartPointEntersAStageOnAttackAndYes()
	{
		Boot(Constants.Scenes.TheSkullPub);
		// x 3 is the first start point, and it leads to Blood Grounds.
		Player.SetToPosition(new Vector3(3f, 0.1f, 0f));
		Frames(10);
		Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "Press Attack to enter");

		// Attack opens the ENTER_STAGE menu; Return confirms it and goes to the level intro.
		Tap(KeyCode.W);
		Assert.Equal(MenuType.ENTER_STAGE, Menu);
		Tap(KeyCode.Return);
		Frames(60);
		Assert.Equal(Constants.Scenes.LevelIntro, Scene);
		Assert.Equal(StageType.BLOOD_GROUNDS, CurrentGameData.UpcomingStage);
	}

	[Fact]
	public void HubStartPointsAreLockedUntilTheirTowersAreCleared()
	{
		// Sewers (the 4th point) needs both the High and Wolf towers; Old Town (the 5th) needs the Sewers.
		Boot(Constants.Scenes.TheSkullPub);
		CurrentGameData.HighTowerCleared = true;
		// x 9 is the Sewers point. With only the High tower cleared it shows "Locked", and attack
		// opens no menu.
		Player.SetToPosition(new Vector3(9f, 0.1f, 0f));
		Frames(10);
		Assert.Contains(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text == "Locked");
		Tap(KeyCode.W);
		Assert.Null(Menu);

		Boot(Constants.Scenes.TheSkullPub);
		CurrentGameData.HighTowerCleared = true;
		CurrentGameData.WolfTowerCleared = true;
		Player.SetToPosition(new Vector3(9f, 0.1f, 0f));
		Frames(10);
		Tap(KeyCode.W);
		Assert.Equal(MenuType.ENTER_STAGE, Menu);

		// Pausing hides the floaty texts; the player then walks to Old Town, locked.
		Boot(Constants.Scenes.TheSkullPub);
		Player.SetToPosition(new Vector3(11f, 0.1f, 0f));
		Frames(10);
		// Single() expects exactly one "Locked" text here, the one for Old Town at x 11.
		UnityEngine.UI.Text locked = Object.FindObjectsOfType<UnityEngine.UI.Text>().Single(t => t.text == "Locked");
		Tap(KeyCode.Escape);
		Assert.False(locked.enabled);
		Tap(KeyCode.Escape);
		Assert.True(locked.enabled);
	}

	[Fact]
	public void HubResetsTheCheckpointAndSavesWhenThePlayerArrives()
	{
		Boot(Constants.Scenes.Title);
		CurrentGameData.SaveSlot = 1;
		CurrentGameData.CheckPointCurrent = 4;
		SceneManager.LoadScene(Constants.Scenes.TheSkullPub);
		Frames(10);
		// The checkpoint number 4 set on the title is reset to 0 on arrival at the hub.
		Assert.Equal(0, CurrentGameData.CheckPointCurrent);
		CurrentGameData.CheckPointCurrent = 4;
		Stage.GameSaver.LoadGame(1);
		// Reading slot 1 back also gives 0, not the 4 set just before the load.
		Assert.Equal(0, CurrentGameData.CheckPointCurrent);
	}

	[Fact]
	public void EscapePausesAndUnpausesTheStage()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Played();
		Tap(KeyCode.Escape);
		Assert.True(Stage.IsPaused);
		// Pausing sets Time.timeScale to 0, so holding right does not move the player.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(MenuType.PAUSED, Menu);
		Assert.Contains("pause_game", Played());
		Vector3 at = Player.transform.position;
		Hold(KeyCode.RightArrow, 20);
		Assert.Equal(at, Player.transform.position);

		Tap(KeyCode.Escape);
		Assert.False(Stage.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Menu);
		Hold(KeyCode.RightArrow, 20);
		Assert.True(Player.transform.position.x > at.x);
	}

	[Fact]
	public void DoorPortalFadesAndBringsThePlayerToItsDestination()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Played();
		Do("spawn PortalWarp 1.8 0.3 PortalType=DOOR");
		PortalWarp door = Find<PortalWarp>();
		// Moves the door's Destination child to x 20 so the landing point is known.
		door.transform.Find("Destination").position = new Vector3(20f, 0f, 0f);
		Hold(KeyCode.RightArrow, 30);
		Frames(60);
		Assert.Contains("creaking door", Played());
		// The player lands within 19.8 to 20.5, grounded, with time running and no menu busy.
		Assert.InRange(Player.transform.position.x, 19.8f, 20.5f);
		Assert.True(Player.Grounded);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Stage.UISystem.MenuBusy);

		// A warp brings her in through one teleport effect, fading in.
		Do("spawn PortalWarp 20.8 0.3 PortalType=WARP");
		// Last() is taken to be the warp spawned just now, not the door from before.
		PortalWarp warp = Object.FindObjectsOfType<PortalWarp>().Last();
		warp.transform.Find("Destination").position = new Vector3(40f, 0f, 0f);
		Input.SetKey(KeyCode.RightArrow, true);
		// Walks right for at most 120 frames or until the warp has moved the player past x 39.
		for (int i = 0; i < 120 && Player.transform.position.x < 39f; i++) Frames(1);
		Input.SetKey(KeyCode.RightArrow, false);
		Frames(10);
		Assert.InRange(Player.transform.position.x, 39.8f, 40.5f);
		Assert.True(Player.transform.Find("Character").GetComponent<SpriteRenderer>().color.a > 0.5f);
		// Exactly one object named Teleport* exists, so the warp made a single effect.
		Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name.StartsWith("Teleport"));
		AssertNoScriptErrors();
	}

	[Fact]
	public void FreezeFrameStopsTimeForItsFramesAndBlocksPausing()
	{
		Boot(Constants.Scenes.BloodGrounds);
		// After one frame of a 5-frame freeze time is stopped, and Escape does not pause.
		Stage.FreezeFrame(5);
		Frames(1);
		Assert.Equal(0f, Time.timeScale);
		Tap(KeyCode.Escape);
		Assert.False(Stage.IsPaused);
		Frames(4);
		// The remaining 4 frames end the freeze, and timeScale is back at 1.
		Assert.Equal(1f, Time.timeScale);

		// With a delay of 0.5 the freeze has not started after 20 frames. It is on at frame 32 and
		// over 5 frames later.
		Stage.FreezeFrameDelayed(3, 0.5f);
		Frames(20);
		Assert.Equal(1f, Time.timeScale);
		Frames(12);
		Assert.Equal(0f, Time.timeScale);
		Frames(5);
		Assert.Equal(1f, Time.timeScale);
	}
}
