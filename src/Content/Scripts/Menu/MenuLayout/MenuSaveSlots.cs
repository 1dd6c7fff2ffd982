/*
 * Lays out three slot options going down from y 10. The running position is kept in MenuPos so
 * subclasses can add a Back option after the slots with AddBackButton.
 */
using UnityEngine;

public class MenuSaveSlots : MenuLayout
{
	private Vector2 MenuPos { get; set; }

	public override void CreateMenu()
	{
		base.CreateMenu();
		
		MenuPos = new Vector2(0, 10);
		CreateMenuOption("Slot 1", MenuPanel.transform, MenuPos, AnchorMiddle, null);
		MenuPos += MenuOptionSpacing;

		CreateMenuOption("Slot 2", MenuPanel.transform, MenuPos, AnchorMiddle, null);
		MenuPos += MenuOptionSpacing;

		CreateMenuOption("Slot 3", MenuPanel.transform, MenuPos, AnchorMiddle, null);
	}

	protected void AddBackButton(float menuSpacingMult)
	{
		// Slots sit at y 10, -22 and -54, so a multiplier of 1.5 puts Back 48 units lower, at y
		// -102.
		MenuPos += MenuOptionSpacing * menuSpacingMult;
		CreateMenuOption("Back", MenuPanel.transform, MenuPos, AnchorMiddle, UISystem.CreateTitleMenu);
	}
}
