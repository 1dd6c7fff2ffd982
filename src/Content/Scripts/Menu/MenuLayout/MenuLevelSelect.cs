/*
 * Builds a level select list with one arrow option per stage, whose arrow choices are checkpoint
 * numbers from 0 up to that stage's count minus one. Each option carries its stage's scene id. Go
 * stores the chosen checkpoint in CurrentGameData and fades to the scene it is given.
 */
using UnityEngine;

public class MenuLevelSelect : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.LEVEL_SELECT; }}
	private int SelectedCheckpoint { get; set; }

	public override void CreateMenu()
	{
		base.CreateMenu();
		
		UISystem.CreateControlMenuBackground();
		
		Vector2 menuPos = new Vector2(0, 185f);
		UISystem.CreateHeading("Level Select", MenuPanel.transform, menuPos, AnchorMiddle);

		float arrowOptionX = 100f;

		menuPos = new Vector2(50f, 135f);
		Vector2 menuPosChange = new Vector2(arrowOptionX, 0);
		float arrowOptionLength = 40f;

		StageType[] stageTypes = new StageType[]
		{
			StageType.BLOOD_GROUNDS,
			StageType.BLOOD_TOWER,
			StageType.HIGHLANDS,
			StageType.HIGH_TOWER,
			StageType.WOLF_WOODS,
			StageType.WOLF_TOWER,
			StageType.SEWERS,
			StageType.OLD_TOWN,
			StageType.THE_GREAT_HALL,
			StageType.CASTLE_BRIDGE,
			StageType.VROLLS_CASTLE,
		};

		// Parallel to stageTypes: entry i is the checkpoint count for stage i, so both arrays must
		// keep the same length and order. For example, BLOOD_TOWER gets the arrow choices 0 to 5.
		int[] checkPointAmount = new int[]
		{
			8,
			6,
			7,
			4,
			7,
			7,
			9,
			8,
			6,
			6,
			1,
		};

		for (int i = 0; i < stageTypes.Length; i++)
		{
			MenuOption option = CreateMenuOption(Script.LevelNames.GetLevelName(stageTypes[i]), MenuPanel.transform, menuPos, AnchorMiddle, null);
			option.ChangeIntoArrowOption(arrowOptionLength, menuPosChange);
			option.IntCallId = Constants.Scenes.GetLevelScene(stageTypes[i]);
			option.CallFunctionInt = new FunctionInt(Go);
			option.IsSelectable = true;

			for (int j = 0; j < checkPointAmount[i]; j++)
			{
				option.AddArrowOption(j.ToString(), new FunctionInt(SelectCheckpoint));
			}

			option.SetArrowOptionCurrent(0);
			menuPos += MenuOptionSpacing;
		}
	}
	
	private void Go(int level)
	{
		// Reads the arrow choice of the option UISystem currently has selected, relying on
		// MenuOptions order matching the UI's item index.
		CurrentGameData.CheckPointCurrent = MenuOptions[UISystem.MenuItemCurrent].ArrowOptionCurrent;
		Stage.FadeOutToScene(level, true, 0.4f, true);
	}
	
	private void SelectCheckpoint(int i) { }

	public override void ClearMenu()
	{
		if (IsActive)
		{
			UISystem.RemoveControlMenuBackground();
		}
		base.ClearMenu();
	}
}
