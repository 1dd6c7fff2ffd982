/*
 * Yes/No prompt shown over the control menu background that confirms or discards custom gamepad
 * changes through UISystem. The background is created before base.CreateMenu. ClearMenu removes it
 * only while the menu is active.
 */
using UnityEngine;

public class MenuSaveCustomGamepadChanges : MenuYesNo
{
	public override MenuType MenuType { get { return MenuType.SAVE_CUSTOM_GAMEPAD_CHANGES; }}
	
	public override void CreateMenu()
	{
		UISystem.CreateControlMenuBackground();
		
		base.CreateMenu();
		
		AlterText("Save your custom gamepad changes?");
		
		MenuOptions[0].CallFunction = UISystem.ConfirmCustomGamepadChanges;
		MenuOptions[1].CallFunction = UISystem.DiscardCustomGamepadChanges;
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
