/*
 * Builds the pause menu: a column of actions on the left, a talisman panel on the right and, when
 * cheats are on, the camera's coordinates. The stage actions appear only outside the intro stage,
 * and Exit Stage appears only once the level is cleared. ClearMenu destroys the extra elements
 * this class created before handing off to the base class, and does nothing when the menu is not
 * active.
 */
using UnityEngine;

public class MenuPause : MenuLayout
{
	public override MenuType MenuType { get { return MenuType.PAUSED; }}
	private GUIElement[] CoordinateText { get; set; }
	private TalismanUI Talisman         { get; set; }

	public override void CreateMenu()
	{
		base.CreateMenu();
		
		Vector2 menuPos = new Vector2(-100f, 50f);
		
		if (Stage.StageType != StageType.INTRO)
		{
			CreateMenuOption("Last Checkpoint", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateCheckPointConfirmMenu);
			menuPos += MenuOptionSpacing;

			CreateMenuOption("Restart Stage", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateRestartStageConfirmMenu);
			// Exit Stage shares the spacing step: one step is taken before it only when it
			// appears, and the step after the if moves past whichever row came last.
			if (Stage.LevelHasBeenCleared())
			{
				menuPos += MenuOptionSpacing;
				CreateMenuOption("Exit Stage", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateReturnToHubConfirmMenu);
			}
			menuPos += MenuOptionSpacing;
		}
		
		CreateMenuOption("Options", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateOptionsMenu);
		menuPos += MenuOptionSpacing;

		CreateMenuOption("Combat Tutorial", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateTutorialMenu);
		menuPos += MenuOptionSpacing;

		CreateMenuOption("Quit", MenuPanel.transform, menuPos, AnchorMiddle, UISystem.CreateQuitStageConfirmMenu);
		
		if (Stage.CheatingOn)
		{
			CreateCoordinateText();
		}
		CreateTalisman();
	}
	
	private void CreateTalisman()
	{
		Talisman = UISystem.CreateTalisman();
		Talisman.SetPosition(new Vector2(150f, 0));
	}

	private void CreateCoordinateText()
	{
		CoordinateText = new GUIElement[2];

		Vector2[] zoomPositions = new Vector2[] { new Vector2(-390, -180), new Vector2(-390f, -210f) };
		GameObject cameraObj = Camera.main.gameObject;
		// The text is a snapshot of the camera position taken when the menu is built; nothing in
		// this class updates it afterwards.
		string[] strs = new string[] { "X: " + cameraObj.transform.position.x, "Y: " + cameraObj.transform.position.y };
		
		for (int i = 0; i < zoomPositions.Length; i++)
		{
			GUIElement text = UISystem.CreateText(strs[i], MenuPanel.transform, zoomPositions[i], new Vector2(0.5f, 0.5f));
			text.Text.alignment = TextAnchor.MiddleLeft;
			text.SetTextToBright();
			text.Text.fontSize = 22;
			CoordinateText[i] = text;
		}
	}
	
	public override void ClearMenu()
	{
		if (IsActive)
		{
			if (Stage.CheatingOn)
			{
				// CoordinateText is only created when cheats are on, so its destruction is gated
				// on the same flag.
				foreach (GUIElement element in CoordinateText) Destroy(element.gameObject);
			}
			
			Destroy(Talisman.gameObject);
			
			base.ClearMenu();
		}
	}
}
