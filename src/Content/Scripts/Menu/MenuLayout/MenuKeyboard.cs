/*
 * Builds the keyboard controls screen: a scheme arrow option with choices A and B, then a label
 * and a binding text for each of 13 input actions, laid out in two columns. The binding texts are
 * kept in ActionInputArray, parallel to InputTypeArray, and UpdateMenu refills them from
 * InputManager.KeyboardInputStr. ClearMenu drops the array and the shared control background
 * before the base teardown.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuKeyboard : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.KEYBOARD; }}

	private InputType[] InputTypeArray { get; set; }
	private GUIElement[] ActionInputArray { get; set; }
	private InputManager InputManager     { get; set; }
	
	public override void CreateMenu()
	{
		base.CreateMenu();
		InputManager = Stage.InputManager;

		Vector2 menuPos = new Vector2(0, 155f);
		UISystem.CreateControlMenuBackground();
		UISystem.CreateHeading("Keyboard", MenuPanel.transform, menuPos, AnchorMiddle);

		menuPos = new Vector2(0, 95f);
		MenuOption schemeArrowOption = CreateMenuOption("Scheme", MenuPanel.transform, menuPos, AnchorMiddle, null);
		schemeArrowOption.ChangeIntoArrowOption(40, new Vector2(90, 0));
		schemeArrowOption.AddArrowOption("A", new FunctionInt(Stage.ArrowOption_KeyboardLayout));
		schemeArrowOption.AddArrowOption("B", new FunctionInt(Stage.ArrowOption_KeyboardLayout));

		menuPos = new Vector2(0, 40f);
		InputTypeArray = new InputType[]
		{
			InputType.P_MOVEMENT,
			InputType.P_JUMP,
			InputType.P_ATTACK,
			InputType.P_DODGE,
			InputType.P_BLOCK,
			InputType.P_MANABALL,
			InputType.P_MANABOMB,
			InputType.P_WEAPON_STEELSWORD,
			InputType.P_WEAPON_FIRESWORD,
			InputType.P_WEAPON_ICEAXE,
			InputType.UI_PAUSE,
			InputType.UI_ENTER,
			InputType.UI_BACK,
		};
		ActionInputArray = new GUIElement[InputTypeArray.Length];
		
		// Seven rows per column: after each seventh entry counter resets and changeConter picks
		// the next x offset, so entries 0-6 sit at x -365 and entries 7-12 at x 30. The two
		// offsets allow at most 14 entries.
		int maxNum = 7;
		float yChange = -25;
		float[] xChanges = new float[2] { -365, 30 };
		int changeConter = 0;
		int counter = 0;

		for (int i = 0; i < InputTypeArray.Length; i++)
		{
			// Example: i = 8 gives changeConter 1 and counter 1, so the label sits at (30, 40 -
			// 25) = (30, 15).
			Vector2 actionPos = menuPos + new Vector2(xChanges[changeConter], (counter * yChange));
			
			GUIElement actionText = UISystem.CreateText(InputManager.GetActionTypeStr(InputTypeArray[i]), MenuPanel.transform, actionPos, AnchorMiddle);
			actionText.Text.fontSize = 22;
			actionText.Text.alignment = TextAnchor.MiddleLeft;

			// The binding text sits 340 units right of its label, right-aligned, and stays empty
			// until UpdateMenu fills it.
			GUIElement inputText = UISystem.CreateText(string.Empty, MenuPanel.transform, actionPos + new Vector2(340, 0), AnchorMiddle);
			inputText.Text.fontSize = 22;
			inputText.Text.alignment = TextAnchor.MiddleRight;
			inputText.Text.color = new Color(242f / 255f, 183f / 255f, 30f / 255f);
			ActionInputArray[i] = inputText;

			counter++;

			if (counter == maxNum)
			{
				counter = 0;
				changeConter++;
			}
		}

		menuPos = new Vector2(0, -165f);
		CreateMenuOption("Back", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateControlsMenu);
		// Set after all options exist so the arrow option starts on the layout InputManager
		// currently uses.
		schemeArrowOption.SetArrowOptionCurrent(Stage.InputManager.KeyboardLayout);
	}
	
	public override void UpdateMenu()
	{
		for (int i = 0; i < ActionInputArray.Length; i++)
		{
			// The same i indexes both arrays, so ActionInputArray[i] shows the binding for
			// InputTypeArray[i].
			string str = InputManager.KeyboardInputStr[InputTypeArray[i]];
			ActionInputArray[i].Text.text = str;
		}
	}
	
	public override void ClearMenu()
	{
		// IsActive is checked before base.ClearMenu resets it, so the background is removed only
		// for a menu that was built.
		if (IsActive)
		{
			ActionInputArray = null;
			UISystem.RemoveControlMenuBackground();
		}
		base.ClearMenu();
	}
}
