/*
 * Shows the combat tutorial as three pages of text, chosen with a Page arrow selector. Choosing a
 * page calls ChangePage, which builds that page from tutorial entries fetched by index with the
 * stage's input manager and writes it into one wrapped text element. Back returns to the options
 * menu on the title screen and to the pause menu elsewhere. ClearMenu removes the control-menu
 * background this menu added, but only while the menu is active.
 */
using UnityEngine;

public class MenuTutorial : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.TUTORIAL; }}
	private GUIElement TutorialText { get; set; }

	public override void CreateMenu()
	{
		base.CreateMenu();
		
		UISystem.CreateControlMenuBackground();
		UISystem.CreateHeading("Combat Tutorial", MenuPanel.transform, new Vector2(0, 175), new Vector2(0.5f, 0.5f));
		
		Vector2 menuPosChange = new Vector2(77, 0);
		float arrowOptionLength = 37.5f;

		Vector2 menuPos = new Vector2(0, -155f);
		MenuOption tutorialArrowOption = CreateMenuOption("Page", MenuPanel.transform, menuPos, AnchorMiddle, null);
		tutorialArrowOption.ChangeIntoArrowOption(arrowOptionLength, menuPosChange);
		tutorialArrowOption.AddArrowOption("1", new FunctionInt(ChangePage));
		tutorialArrowOption.AddArrowOption("2", new FunctionInt(ChangePage));
		tutorialArrowOption.AddArrowOption("3", new FunctionInt(ChangePage));

		menuPos += MenuOptionSpacing * 1.2f;

		if (Stage.SceneType == SceneType.TITLE)
		{
			CreateMenuOption("Back", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateOptionsMenu);
		}
		else
		{
			CreateMenuOption("Back", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreatePauseMenu);
		}

		TutorialText = UISystem.CreateText(string.Empty, MenuPanel.transform, new Vector2(0, -75f), new Vector2(0.5f, 0.5f));
		TutorialText.Text.alignment = TextAnchor.UpperLeft;
		TutorialText.SetWidthAndHeight(new Vector2(550f, 400f));
		TutorialText.Text.horizontalOverflow = HorizontalWrapMode.Wrap;
		TutorialText.Text.fontSize = 20;
		TutorialText.DefaultColor = Color.white;
		TutorialText.Text.color = Color.white;
		// This is done last so that TutorialText already exists if this selection fires
		// ChangePage.
		tutorialArrowOption.SetArrowOptionCurrent(0);
	}
	
	private void ChangePage(int i)
	{
		DisplayTutorialText(i);
	}
	
	private void DisplayTutorialText(int page)
	{
		int[] indexList = new int[0];

		// Each page maps to a fixed list of tutorial entry indices; page 1 uses 2, 3 and 12, which
		// gives three bullets. Any other page value leaves the list empty and clears the text.
		switch (page)
		{
			case 0:
				indexList = new int[] { 0, 15, 10, 11 };
				break;
			case 1:
				indexList = new int[] { 2, 3, 12 };
				break;
			case 2:
				indexList = new int[] { 13, 14, 5 };
				break;
		}

		string str = string.Empty;
		foreach (int index in indexList)
		{
			string s = Script.Tutorial.GetTutorialText(index, Stage.InputManager).TextStr;
			// Each entry becomes a "- " bullet followed by a blank line.
			str += ("- " + s);
			str += "\n";
			str += "\n";
		}
		TutorialText.Text.text = str;
	}
	
	public override void ClearMenu()
	{
		if (IsActive)
		{
			UISystem.RemoveControlMenuBackground();
		}
		base.ClearMenu();
	}
}
