/*
 * Builds the options menu as a column of rows placed at a running position that starts higher in
 * gameplay than on the title screen and moves down by MenuOptionSpacing after every row. Plain
 * rows open other menus through UISystem, while arrow rows call ChangeScanlines or ChangeCheating
 * with the index of the chosen entry. The cheat-only rows and the title-only tutorial row are
 * inserted before Back, so Back always ends the column.
 */
using UnityEngine;

public class MenuOptions : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.OPTIONS; }}

	public override void CreateMenu()
	{
		base.CreateMenu();

		Vector2 menuPos = new Vector2(0, 65f);

		if (Stage.SceneType == SceneType.TITLE)
		{
			menuPos = new Vector2(0, 10f);
		}
		CreateMenuOption("Sound", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateSoundMenu);
		menuPos += MenuOptionSpacing;

		CreateMenuOption("Controls", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateControlsMenu);
		menuPos += MenuOptionSpacing;

		Vector2 arrowOptionPos = new Vector2(130, 0);
		float arrowOptionLength = 78.5f;
		// The action is null because the row is turned into an arrow selector right after; entries
		// are added in index order, so Off is 0, Type 1 is 1 and Type 2 is 2.
		MenuOption scanlineModeArrowOption = CreateMenuOption("CRT Mode:", MenuPanel.transform, menuPos, AnchorMiddle, null);
		scanlineModeArrowOption.ChangeIntoArrowOption(arrowOptionLength, arrowOptionPos);
		scanlineModeArrowOption.AddArrowOption("Off", new FunctionInt(ChangeScanlines));
		scanlineModeArrowOption.AddArrowOption("Type 1", new FunctionInt(ChangeScanlines));
		scanlineModeArrowOption.AddArrowOption("Type 2", new FunctionInt(ChangeScanlines));

		// Unity's PlayerPrefs.GetInt returns 0 for a missing key, so with no saved setting the
		// selector starts on Off.
		scanlineModeArrowOption.SetArrowOptionCurrent(PlayerPrefs.GetInt("Scanlines"));
		menuPos += MenuOptionSpacing;

		if (Stage.CheatingOn)
		{
			arrowOptionPos = new Vector2(120, 0);
			arrowOptionLength = 50f;
			MenuOption invincibilityArrowOption = CreateMenuOption("Invincibility", MenuPanel.transform, menuPos, AnchorMiddle, null);
			invincibilityArrowOption.ChangeIntoArrowOption(arrowOptionLength, arrowOptionPos);
			invincibilityArrowOption.AddArrowOption("Off", new FunctionInt(ChangeCheating));
			invincibilityArrowOption.AddArrowOption("On", new FunctionInt(ChangeCheating));

			// The entries were added as Off then On, so index 1 is the one that matches Invincible
			// being true.
			int invIndex = 0;
			if (Stage.Invincible)
			{
				invIndex = 1;
			}
			invincibilityArrowOption.SetArrowOptionCurrent(invIndex);
			menuPos += MenuOptionSpacing;

			CreateMenuOption("Level Select", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateLevelSelectMenu);
			menuPos += MenuOptionSpacing;
		}
		
		if (Stage.SceneType == SceneType.TITLE)
		{
			CreateMenuOption("Combat Tutorial", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateTutorialMenu);
			menuPos += MenuOptionSpacing;
		}

		CreateMenuOption("Back", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreatePauseMenu);
	}
	
	private void ChangeScanlines(int i)
	{
		Camera.main.GetComponent<CameraEffectsManager>().SetScanlinesMode(i);
	}
	
	private void ChangeCheating(int i)
	{
		// Only index 0 turns invincibility off; any other index turns it on.
		if (i == 0)
		{
			Stage.Invincible = false;
		}
		else
		{
			Stage.Invincible = true;
		}
	}
}
