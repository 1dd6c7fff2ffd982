/*
 * Yes/No prompt asking whether to return to the pub. Yes calls Stage.Option_ReturnToHUB and No
 * reopens the pause menu; then the menu selection is moved by -1.
 */
using UnityEngine;

public class MenuReturnToHubConfirm : MenuYesNo
{
	public override MenuType MenuType { get { return MenuType.RETURN_TO_HUB_CONFIRM; }}
	
	public override void CreateMenu()
	{
		base.CreateMenu();

		QuestionText.Text.text = "Return to the Skull Pub?";
		MenuOptions[0].CallFunction = Stage.Option_ReturnToHUB;
		MenuOptions[1].CallFunction = UISystem.CreatePauseMenu;

		UISystem.MoveThroughMenu(-1);
	}
}
