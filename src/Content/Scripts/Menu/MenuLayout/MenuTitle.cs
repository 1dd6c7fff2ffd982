/*
 * Builds the title menu from top to bottom. Continue is added only when one of the three save
 * slots exists, and Training Room only when cheating is on, so option indices shift with those
 * conditions. New Game, Options, Credits and Quit are always added, each one spacing below the
 * option before it.
 */
using UnityEngine;

public class MenuTitle : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.TITLE; }}

	public override void CreateMenu()
	{
		base.CreateMenu();
		
		Vector2 menuPos = new Vector2(0, 5f);
		GameSaver gameSaver = Stage.GameSaver;

		if (gameSaver.SaveSlotExists(0) || gameSaver.SaveSlotExists(1) || gameSaver.SaveSlotExists(2))
		{
			CreateMenuOption("Continue", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateContinueMenu);
			menuPos += MenuOptionSpacing;
		}

		CreateMenuOption("New Game", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateNewGameMenu);
		menuPos += MenuOptionSpacing;

		CreateMenuOption("Options", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateOptionsMenu);
		menuPos += MenuOptionSpacing;

		CreateMenuOption("Credits", MenuPanel.transform, menuPos, AnchorMiddle, Stage.GoToCredits);
		
		if (Stage.CheatingOn)
		{
			menuPos += MenuOptionSpacing;
			CreateMenuOption("Training Room", MenuPanel.transform, menuPos, AnchorMiddle, Stage.GoToTrainingRoom);
		}

		// Quit sits one spacing below the last option added, whichever that was.
		menuPos += MenuOptionSpacing;
		CreateMenuOption("Quit", MenuPanel.transform, menuPos, AnchorMiddle, Stage.Quit);
	}
}
