/*
 * Plays the game under each keyboard scheme and with a plugged pad, and checks the player's jump,
 * run, attack and dodge and the state of the controls menu.
 */
using UnityEngine;
using Xunit;

/// <summary>The keyboard schemes of InputManager (JOBS.md A13).</summary>
public class InputTests : GameTest
{
	/// <summary>
	/// The cast throws if the tagged player is another kind of character.
	/// </summary>
	static Player Hero { get { return (Player)Player; } }

	[Fact]
	public void TheSavedSchemeBPlaysWithSpaceMouseShiftAndWasd()
	{
		// The layout is stored before booting so the game starts in scheme 1; Up then no longer
		// jumps and Space does.
		PlayerPrefs.SetInt("KeyboardLayout", 1);
		PlayerPrefs.Save();
		Boot(18);
		Tap(KeyCode.UpArrow);
		Assert.True(Hero.Grounded);
		Tap(KeyCode.Space);
		Assert.False(Hero.Grounded);
		Frames(60);
		float x = Hero.Position.x;
		Hold(KeyCode.D, 30);
		Assert.True(Hero.Position.x > x + 0.3f, "x " + Hero.Position.x);
		Frames(30);
		Tap(KeyCode.Mouse0);
		Assert.Equal("attack1", Hero.CharacterAnimation.AnimCurrent);
		Frames(30);
		Tap(KeyCode.LeftShift);
		Assert.IsType<DodgeCS>(Hero.State);
		Frames(30);

		// Switching back to 0 must also write the preference, and Up jumps again.
		Stage.InputManager.SetLayoutPreferenceForKeyboard(0);
		Assert.Equal(0, PlayerPrefs.GetInt("KeyboardLayout"));
		Tap(KeyCode.UpArrow);
		Assert.False(Hero.Grounded);
		AssertNoScriptErrors();
	}

	[Fact]
	public void APluggedXboxPadJumpsMovesAndEnablesTheGamepadMenu()
	{
		Boot(18);
		// Two frames let the game see the pad before its first button is tapped.
		Do("pad Controller (XBOX 360 For Windows)", "frames 2", "tap JoystickButton0");
		Assert.False(Hero.Grounded);
		Frames(60);
		float x = Hero.Position.x;
		Do("axis Axis X 1", "frames 30", "axis Axis X 0");
		Assert.True(Hero.Position.x > x + 0.3f, "x " + Hero.Position.x);

		Do("tap Escape", "tap DownArrow", "tap DownArrow", "tap Return", "frames 25", "tap DownArrow", "tap Return", "frames 25");
		Assert.Equal(MenuType.CONTROLS, Stage.UISystem.MenuCurrent.MenuType);
		// Index 1 of the controls menu is the gamepad entry, enabled now that a pad is plugged in.
		Assert.False(Stage.UISystem.MenuCurrent.MenuOptions[1].IsDisabled);
		AssertNoScriptErrors();
	}
}
