/*
 * Works the title, options and pause menus by key taps and checks the menu shown, its option
 * texts, the stored PlayerPrefs and the scene loaded. Pick steps the cursor down to an option by
 * its text, selects it and waits for the result. The static properties read the current menu from
 * the stage's UI system on every access, so they follow it across menu and scene changes. Title
 * boots the game again at the title, which also tests that settings chosen earlier come back from
 * storage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
	static UISystem UI { get { return Stage.UISystem; } }

	/// <summary>
	/// Null when no menu is open, so an assertion can tell no menu apart from any menu type.
	/// </summary>
	static MenuType? Menu { get { return UI.MenuCurrent != null ? UI.MenuCurrent.MenuType : (MenuType?)null; } }

	static List<string> Options { get { return UI.MenuCurrent.MenuOptions.Select(o => o.Text.text).ToList(); } }

	/// <summary>
	/// MenuItemCurrent indexes MenuOptions, so this is the option under the cursor.
	/// </summary>
	static MenuOption Current { get { return UI.MenuCurrent.MenuOptions[UI.MenuItemCurrent]; } }

	/// <summary>
	/// Gathers the text of every UI Text in the scene, menu options and labels alike.
	/// </summary>
	static List<string> Texts { get { return Object.FindObjectsOfType<UnityEngine.UI.Text>().Select(t => t.text).ToList(); } }

	/// <summary>Moves the cursor down to the option and selects it.</summary>
	void Pick(string option)
	{
		// Capped at 20 taps so a missing option ends in the failed assertion below and not in an
		// endless loop; downward steps reach options above the cursor only if the menu wraps.
		for (int i = 0; i < 20 && Current.Text.text != option; i++)
		{
			Tap(KeyCode.DownArrow);
		}
		Assert.Equal(option, Current.Text.text);
		Tap(KeyCode.Return);
		// The selection gets 25 frames to take effect before the next read.
		Frames(25);
	}

	void Title()
	{
		Boot(Constants.Scenes.Title, 60);
	}

	[Fact]
	public void TitleMenuOffersContinueOnlyWithASaveAndLeadsToCreditsTrainingAndQuit()
	{
		Title();
		Assert.Equal(new[] { "New Game", "Options", "Credits", "Quit" }, Options);
		Pick("Credits");
		Frames(120);
		Assert.Equal(Constants.Scenes.Credits, SceneManager.CurrentIndex);

		Title();
		CurrentGameData.SaveSlot = 1;
		// Saving and then rebuilding the title menu brings in Continue; cheats, turned on before
		// the rebuild, add Training Room.
		Stage.GameSaver.SaveGame();
		Stage.CheatingOn = true;
		UI.CreateTitleMenu();
		Assert.Equal(new[] { "Continue", "New Game", "Options", "Credits", "Training Room", "Quit" }, Options);
		Pick("Training Room");
		Frames(120);
		Assert.Equal(Constants.Scenes.BattleTest, SceneManager.CurrentIndex);

		Title();
		Pick("Quit");
		Frames(20);
		// isQuitting shows that Quit asked the application to close.
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void NewGameMenuNamesTheSlotsAndGoesBackToTitle()
	{
		Title();
		CurrentGameData.SaveSlot = 1;
		Stage.GameSaver.SaveGame();
		UI.CreateTitleMenu();
		Pick("New Game");
		Assert.Equal(MenuType.NEW_GAME, Menu);
		// The save sits in slot 1 and is named "Save 2", so the menu numbers slots from one; the
		// other two slots show as empty.
		Assert.Equal(new[] { "Empty", "Save 2", "Empty", "Back" }, Options);
		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.TITLE, Menu);

		// Starting over a used slot begins afresh in it.
		CurrentGameData.HasFireSword = true;
		// A flag set before starting must be gone afterwards, which shows that the reused slot
		// starts from fresh data.
		Pick("New Game");
		Pick("Save 2");
		Frames(80);
		Assert.Equal(Constants.Scenes.Intro, SceneManager.CurrentIndex);
		Assert.Equal(1, CurrentGameData.SaveSlot);
		Assert.False(CurrentGameData.HasFireSword);
	}

	[Fact]
	public void SoundMenuSetsAndKeepsTheVolumes()
	{
		Title();
		Pick("Options");
		Pick("Sound");
		Assert.Equal(MenuType.SOUND, Menu);
		// One left takes the sound effects to 9 and two lefts take music to 8, so both began at 10
		// with steps of one; the sound player holds the music's 8 as 0.8.
		Tap(KeyCode.LeftArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.LeftArrow);
		Tap(KeyCode.LeftArrow);
		Assert.Equal(9, PlayerPrefs.GetInt("SFXVolume"));
		Assert.Equal(8, PlayerPrefs.GetInt("MusicVolume"));
		Assert.Equal(0.8f, Stage.SoundPlayer.MusicVolume, 3);
		Assert.Contains("menu_movementwet", Played());

		// The arrows wrap round; Back goes to the options.
		Tap(KeyCode.UpArrow);
		// From 9, one right gives 10 and a second wraps to 0.
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.RightArrow);
		Assert.Equal(0, PlayerPrefs.GetInt("SFXVolume"));
		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.OPTIONS, Menu);

		Title();
		// After a fresh boot the stored 0 and 8 come back.
		Assert.Equal(0, Stage.SoundPlayer.SFXVolumeInt);
		Assert.Equal(8, Stage.SoundPlayer.MusicVolumeInt);
	}

	[Fact]
	public void CrtModeArrowSwitchesTheScanlinesAndIsKept()
	{
		Title();
		Pick("Options");
		// Two downs from the first option reach the CRT row.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.RightArrow);
		Assert.Equal(1, PlayerPrefs.GetInt("Scanlines"));
		Assert.True(Camera.main.GetComponent<CRT>().enabled);
		// Left from 1 turns the filter off, and a second left wraps to 2, which still counts as on
		// after the next boot.
		Tap(KeyCode.LeftArrow);
		Assert.False(Camera.main.GetComponent<CRT>().enabled);
		Tap(KeyCode.LeftArrow);
		Assert.Equal(2, PlayerPrefs.GetInt("Scanlines"));

		Title();
		Assert.True(Camera.main.GetComponent<CRT>().enabled);
	}

	[Fact]
	public void KeyboardMenuSwitchesTheSchemeAndShowsItsBindings()
	{
		Title();
		Pick("Options");
		Pick("Controls");
		Assert.Equal(MenuType.CONTROLS, Menu);
		// Without a pad the gamepad entry at index 1 is disabled, so Down from Keyboard skips it
		// and lands on Back.
		Assert.True(UI.MenuCurrent.MenuOptions[1].IsDisabled);
		Tap(KeyCode.DownArrow);
		Assert.Equal("Back", Current.Text.text);
		Tap(KeyCode.UpArrow);

		Pick("Keyboard");
		Assert.Equal(MenuType.KEYBOARD, Menu);
		Assert.Contains("W", Texts);
		Tap(KeyCode.RightArrow);
		Assert.Equal(1, PlayerPrefs.GetInt("KeyboardLayout"));
		Assert.Equal(1, Stage.InputManager.KeyboardLayout);
		// Scheme 1 shows no W binding, but it does show the name of the jump key from the input
		// manager.
		Assert.DoesNotContain("W", Texts);
		Assert.Contains(Stage.InputManager.KeyboardInputStr[InputType.P_JUMP], Texts);

		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.CONTROLS, Menu);
		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.OPTIONS, Menu);
		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.TITLE, Menu);

		Boot(Constants.Scenes.BloodGrounds);
		// The layout chosen in the menu holds in a stage started afterwards.
		Assert.Equal(1, Stage.InputManager.KeyboardLayout);
	}

	[Fact]
	public void GamepadMenuChangesTheLayoutOfTheConnectedPad()
	{
		Title();
		// Naming a pad plugs it in; two frames let the game notice it before the menus are opened.
		Input.SetJoystickNames("Controller (XBOX 360 For Windows)");
		Frames(2);
		Pick("Options");
		Pick("Controls");
		Assert.False(UI.MenuCurrent.MenuOptions[1].IsDisabled);
		Pick("Gamepad");
		Assert.Equal(MenuType.GAMEPAD, Menu);
		Assert.Contains("Jump", Texts);
		Tap(KeyCode.RightArrow);
		Assert.Equal(1, PlayerPrefs.GetInt("Xbox_padLayout"));
		Assert.Equal(1, Stage.InputManager.GamepadLayout);

		// Pulling the pad out returns to the controls, its entry disabled.
		Input.SetJoystickNames();
		Frames(3);
		Assert.Equal(MenuType.CONTROLS, Menu);
		Assert.True(UI.MenuCurrent.MenuOptions[1].IsDisabled);
		AssertNoScriptErrors();
	}

	[Fact]
	public void CustomGamepadLayoutTakesAButtonAndAsksBeforeLosingChanges()
	{
		Title();
		Input.SetJoystickNames("Controller (XBOX 360 For Windows)");
		Frames(2);
		Pick("Options");
		Pick("Controls");
		Pick("Gamepad");
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.RightArrow);
		// Two rights give layout 2, the custom one, where each button can be set.
		Assert.Equal(2, Stage.InputManager.GamepadLayout);

		Pick(Stage.InputManager.GetActionTypeStr(InputType.P_JUMP));
		// The tapped JoystickButton3 must be stored as the first pad's Joystick1Button3.
		Tap(KeyCode.JoystickButton3);
		Frames(3);
		Assert.Equal(KeyCode.Joystick1Button3, CurrentGameData.GamepadJump);

		Tap(KeyCode.Backspace);
		// Leaving a changed custom layout first asks whether to save it; Yes keeps it and returns
		// to the controls.
		Assert.Equal(MenuType.SAVE_CUSTOM_GAMEPAD_CHANGES, Menu);
		Pick("Yes");
		Assert.Equal(MenuType.CONTROLS, Menu);
		AssertNoScriptErrors();

		Title();
		Input.SetJoystickNames("Controller (XBOX 360 For Windows)");
		Frames(2);
		// After a fresh boot with the pad plugged in again, the custom layout and its jump button
		// are still in force.
		Assert.Equal(2, Stage.InputManager.GamepadLayout);
		Assert.Equal(KeyCode.Joystick1Button3, Stage.InputManager.JoystickInputs[InputType.P_JUMP]);
	}

	[Fact]
	public void LevelSelectStartsTheChosenStageAtTheChosenCheckpoint()
	{
		// As the start's --cheats gives it.
		Host.Boot(Constants.Scenes.Title, true);
		Frames(60);
		// With cheats on, Training Room is on the title.
		Assert.Contains("Training Room", Options);
		Pick("Options");
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		// Three downs reach the invincibility row of the cheat options, and Right turns it on.
		Tap(KeyCode.RightArrow);
		Assert.True(Stage.Invincible);
		Pick("Level Select");
		Assert.Equal(MenuType.LEVEL_SELECT, Menu);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Frames(100);
		Assert.Equal(Constants.Scenes.BloodTower, SceneManager.CurrentIndex);
		Assert.Equal(2, CurrentGameData.CheckPointCurrent);
		// Checkpoints are numbered from one and the CheckPoints array from zero, so checkpoint 2
		// is at index 1.
		Assert.Equal(Stage.CheckPoints[1].transform.position.x, Player.transform.position.x, 2);
	}

	[Fact]
	public void PauseMenuConfirmsStartOnNoAndNoOrBackReturnToThePause()
	{
		Boot(Constants.Scenes.BloodGrounds);
		Tap(KeyCode.Escape);
		Assert.Equal(new[] { "Last Checkpoint", "Restart Stage", "Options", "Combat Tutorial", "Quit" }, Options);
		Pick("Quit");
		Assert.Equal(MenuType.QUIT_STAGE_CONFIRM, Menu);
		// The confirm opens on No, so a plain Return backs out.
		Assert.Equal("No", Current.Text.text);
		Tap(KeyCode.Return);
		Frames(25);
		Assert.Equal(MenuType.PAUSED, Menu);
		Pick("Restart Stage");
		// Backspace from the restart confirm also returns to the pause menu, with the stage still
		// paused and the scene unchanged.
		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.PAUSED, Menu);
		Assert.True(Stage.IsPaused);
		Assert.Equal(Constants.Scenes.BloodGrounds, SceneManager.CurrentIndex);
	}

	void PauseAndConfirm(string option)
	{
		Tap(KeyCode.Escape);
		Pick(option);
		// Up moves from the default No to Yes before it is chosen.
		Tap(KeyCode.UpArrow);
		Assert.Equal("Yes", Current.Text.text);
		Tap(KeyCode.Return);
		Frames(80);
	}

	[Fact]
	public void PauseMenuOptionsLeaveTheStageAfterYes()
	{
		Boot(Constants.Scenes.BloodGrounds);
		CurrentGameData.CheckPointCurrent = 3;
		PauseAndConfirm("Last Checkpoint");
		Assert.Equal(Constants.Scenes.BloodGrounds, SceneManager.CurrentIndex);
		Assert.Equal(3, CurrentGameData.CheckPointCurrent);
		Assert.False(Stage.IsPaused);
		// Checkpoint 3 is at CheckPoints[2].
		Assert.Equal(Stage.CheckPoints[2].transform.position.x, Player.transform.position.x, 2);

		PauseAndConfirm("Restart Stage");
		Assert.Equal(Constants.Scenes.BloodGrounds, SceneManager.CurrentIndex);
		// Restarting sets the checkpoint back to 0.
		Assert.Equal(0, CurrentGameData.CheckPointCurrent);

		// Exit Stage is there only once the stage has been cleared.
		CurrentGameData.BloodGroundsCleared = true;
		PauseAndConfirm("Exit Stage");
		Assert.Equal(Constants.Scenes.TheSkullPub, SceneManager.CurrentIndex);

		PauseAndConfirm("Quit");
		Assert.Equal(Constants.Scenes.Title, SceneManager.CurrentIndex);
		// Quitting to the title also clears the flag that tracks deaths in the Blood Grounds.
		Assert.False(CurrentGameData.TrackingBloodgroundsDeath);
		AssertNoScriptErrors();
	}

	[Fact]
	public void TutorialPagesTurnAndBackReturnsWhereItCameFrom()
	{
		Title();
		Pick("Options");
		Pick("Combat Tutorial");
		Assert.Equal(MenuType.TUTORIAL, Menu);
		// The tutorial page's line is the only text on screen that begins with "- ", and Single
		// fails otherwise.
		string page1 = Texts.Single(t => t.StartsWith("- "));
		Tap(KeyCode.RightArrow);
		string page2 = Texts.Single(t => t.StartsWith("- "));
		Assert.NotEqual(page1, page2);
		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.OPTIONS, Menu);

		// The same tutorial opened from the pause menu must lead back to the pause menu.
		Boot(Constants.Scenes.BloodGrounds);
		Tap(KeyCode.Escape);
		Pick("Combat Tutorial");
		Tap(KeyCode.Backspace);
		Assert.Equal(MenuType.PAUSED, Menu);
	}
}
