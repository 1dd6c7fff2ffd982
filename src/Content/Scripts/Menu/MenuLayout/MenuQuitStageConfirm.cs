/*
 * Yes/No prompt asking whether to quit to the title screen. Yes calls Stage.Option_Quit and No
 * reopens the pause menu; then the menu selection is moved by -1.
 */
using UnityEngine;

public class MenuQuitStageConfirm : MenuYesNo
{
	public override MenuType MenuType { get { return MenuType.QUIT_STAGE_CONFIRM; }}
	
	public override void CreateMenu()
	{
		base.CreateMenu();

		QuestionText.Text.text = "Quit back to the title screen?";
		MenuOptions[0].CallFunction = Stage.Option_Quit;
		MenuOptions[1].CallFunction = UISystem.CreatePauseMenu;

		UISystem.MoveThroughMenu(-1);
	}
}
