/*
 * Base for yes/no prompts: an empty question text above Yes at index 0 and No at index 1.
 * Subclasses set the text and Yes's action. No closes all menus unless a subclass replaces its
 * action.
 */
using UnityEngine;

public class MenuYesNo : MenuLayout
{
	protected GUIElement QuestionText { get; set; }
	
	public override void CreateMenu()
	{
		base.CreateMenu();
		
		Vector2 menuPos = new Vector2(0, 55f);
		
		QuestionText = UISystem.CreateText(string.Empty, MenuPanel.transform, menuPos, AnchorMiddle);
		
		// Yes sits 1.5 spacings (48 units) below the question, at y 7.
		menuPos += (MenuOptionSpacing * 1.5f);
		CreateMenuOption("Yes", MenuPanel.transform, menuPos, AnchorMiddle, null);
		menuPos += MenuOptionSpacing;
		
		CreateMenuOption("No", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.ClearAllMenus);
	}
	
	public override void AlterText(string str)
	{
		QuestionText.Text.text = str;
	}
}
