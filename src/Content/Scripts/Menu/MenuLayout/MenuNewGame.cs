/*
 * Reuses the three save slot options and labels each by whether that slot has a save. Each option
 * is wired to Stage.NewGameRequest with its slot index, and a Back option is added 1.5 spacings
 * below.
 */
using UnityEngine;

public class MenuNewGame : MenuSaveSlots
{
	public override MenuType MenuType { get { return MenuType.NEW_GAME; }}

	public override void CreateMenu()
	{
		base.CreateMenu();

		for (int i = 0; i < 3; i++)
		{
			if (Stage.GameSaver.SaveSlotExists(i))
			{
				MenuOptions[i].Text.text = "Save " + (i + 1);
			}
			else
			{
				MenuOptions[i].Text.text = "Empty";
			}
			MenuOptions[i].CallFunctionInt = new FunctionInt(Stage.NewGameRequest);
			MenuOptions[i].IntCallId = i;
		}
		
		AddBackButton(1.5f);
	}
}
