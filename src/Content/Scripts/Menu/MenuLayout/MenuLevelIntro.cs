/*
 * Shows one Continue option near the bottom of the screen, which calls
 * Stage.Option_ContinueFromLevelIntroToLevel; its text is set to size 22.
 */
using UnityEngine;

public class MenuLevelIntro : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.LEVEL_INTRO; }}
	
	public override void CreateMenu()
	{
		base.CreateMenu();
		
		Vector2 menuPos = new Vector2(0, -185f);
		CreateMenuOption("Continue", MenuPanel.transform, menuPos, AnchorMiddle, Stage.Option_ContinueFromLevelIntroToLevel);
		
		MenuOptions[0].Text.fontSize = 22;
	}
}
