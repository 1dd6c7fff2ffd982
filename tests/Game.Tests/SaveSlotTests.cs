/*
 * Checks that the save slot chosen in CurrentGameData is written to disk when a stage starts, and
 * that a fresh boot's Continue menu reads it back. Loading the saved slot restores the stage, the
 * checkpoint, the weapons and the cleared towers, and places the player at the matching
 * checkpoint. A second test shows that the intro and the training room write no save, and that the
 * training room grants both weapons.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SaveSlotTests : GameTest
{
	static UISystem UI { get { return Stage.UISystem; } }

	/// <summary>
	/// Text of the menu option the cursor is on, read through the current menu's MenuOptions at
	/// MenuItemCurrent.
	/// </summary>
	static string Current { get { return UI.MenuCurrent.MenuOptions[UI.MenuItemCurrent].Text.text; } }

	[Fact]
	public void StageStartWritesTheSlotAndContinueLoadsItBack()
	{
		Boot(Constants.Scenes.Title);
		CurrentGameData.SaveSlot = 2;
		CurrentGameData.CheckPointCurrent = 3;
		CurrentGameData.HasFireSword = true;
		CurrentGameData.BloodTowerCleared = true;
		SceneManager.LoadScene(Constants.Scenes.Highlands);
		Frames(10);
		// The file name carries the slot number, so slot 2 is written as SlainData2.dat.
		Assert.True(File.Exists(Path.Combine(DataDir, "SlainData2.dat")));
		Assert.NotNull(Find<SaveIcon>());

		// A new run: Continue offers only the saved slot, and opens the saved stage at its checkpoint.
		Boot(Constants.Scenes.Title, 60);
		Assert.Equal("Continue", Current);
		Tap(KeyCode.Return);
		Frames(25);
		Assert.Equal(MenuType.CONTINUE, UI.MenuCurrent.MenuType);
		// Slots are listed one-based: zero-based slot 2 shows as "Save 3", and the two unsaved
		// slots show as "Empty".
		Assert.Equal(new[] { "Empty", "Empty", "Save 3", "Back" }, UI.MenuCurrent.MenuOptions.Select(o => o.Text.text));
		Assert.Equal("Save 3", Current);
		// Two taps down still leave the cursor on "Save 3", so the menu skips the empty entries
		// and does not move to "Back".
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Assert.Equal("Save 3", Current);

		Tap(KeyCode.Return);
		Frames(100);
		Assert.Equal(Constants.Scenes.Highlands, SceneManager.CurrentIndex);
		Assert.Equal(2, CurrentGameData.SaveSlot);
		Assert.Equal(3, CurrentGameData.CheckPointCurrent);
		Assert.True(CurrentGameData.HasFireSword);
		Assert.True(CurrentGameData.BloodTowerCleared);
		Assert.False(CurrentGameData.IsLoadingIntoScene);
		// Checkpoint number 3 is expected at Stage.CheckPoints[2], so the stored number is one
		// above the array index; the last argument compares to 2 decimal places.
		Assert.Equal(Stage.CheckPoints[2].transform.position.x, Player.transform.position.x, 2);
		AssertNoScriptErrors();
	}

	[Fact]
	public void IntroAndTrainingRoomDoNotSaveAndTheTrainingRoomGivesBothWeapons()
	{
		Boot(Constants.Scenes.Intro);
		Boot(Constants.Scenes.BattleTest);
		// Only the slot-0 file is checked, and booting both scenes must not create it.
		Assert.False(File.Exists(Path.Combine(DataDir, "SlainData0.dat")));
		Assert.True(CurrentGameData.HasFireSword);
		Assert.True(CurrentGameData.HasIceAxe);
	}
}
