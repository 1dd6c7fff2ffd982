/*
 * Yes/No prompt asking whether to restart the stage. Yes calls Stage.Option_RestartLevel and No
 * reopens the pause menu; then the menu selection is moved by -1.
 */
using UnityEngine;

public class MenuRestartStageConfirm : MenuYesNo
{
	public override MenuType MenuType { get { return MenuType.RESTART_STAGE_CONFIRM; }}
	
	public override void CreateMenu()
	{
		base.CreateMenu();

		QuestionText.Text.text = "Restart this Stage?";
		MenuOptions[0].CallFunction = Stage.Option_RestartLevel;
		MenuOptions[1].CallFunction = UISystem.CreatePauseMenu;

		UISystem.MoveThroughMenu(-1);
	}
}
