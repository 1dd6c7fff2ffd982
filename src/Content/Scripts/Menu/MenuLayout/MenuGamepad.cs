/*
 * Runs the gamepad settings screen, which has two views chosen by InputManager.GamepadLayout.
 * Values below 2 show a preset controller image with lines and labels leading from each bound
 * button. Value 2 shows a two-column list of rebindable actions. Picking a row records the action
 * in WaitingForInput, asks CustomControlManager to wait for an axis or a button, and starts a
 * five-step countdown. AxisReceived or ButtonReceived then write the new binding into
 * CurrentGameData, swapping it with any conflicting action. HaveChangesBeenMade compares that edit
 * buffer with InputManager's live bindings, so leaving the screen or changing scheme opens a save
 * prompt while edits are unsaved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Menu screen for viewing gamepad bindings and rebinding them in the custom scheme. All drawn
/// elements belong to whichever view is showing, and DestroyAllLabels removes them before each
/// redraw.
/// </summary>
public class MenuGamepad : MenuLayout
{
	/// <summary>
	/// Cached from Stage in CreateMenu; every read of bindings and layout goes through it.
	/// </summary>
	private InputManager InputManager { get; set; }

	public override MenuType MenuType => MenuType.GAMEPAD;

	/// <summary>
	/// One line per labelled button in the preset view. It is null while the custom view is
	/// showing.
	/// </summary>
	private List<UILineRenderer> LineRenderers { get; set; }

	/// <summary>
	/// Labels, direction arrows and hint texts drawn in the preset view, kept so they can be
	/// destroyed together.
	/// </summary>
	private List<GUIElement> Labels { get; set; }

	/// <summary>
	/// Anchor objects inside the layout image; their positions and line data place the preset-view
	/// labels.
	/// </summary>
	private GamepadButton[] GamepadButtons { get; set; }

	private GameObject GamepadLayoutImage { get; set; }

	/// <summary>
	/// Controller type read once in CreateMenu; it selects the image prefab and decides whether the
	/// scheme row exists.
	/// </summary>
	private GamePadType Gamepad { get; set; }

	/// <summary>
	/// Applied to both x and y of the layout image.
	/// </summary>
	private const float GamepadScale = 1.15f;

	/// <summary>
	/// Row order of the custom view. An index here is the IntCallId passed to SelectInput and also
	/// indexes ActionInputList.
	/// </summary>
	private List<InputType> InputTypeList { get; set; }

	/// <summary>
	/// Binding text for each row, in step with InputTypeList.
	/// </summary>
	private List<GUIElement> ActionInputList { get; set; }

	/// <summary>
	/// Every option created by the custom view, including reset and confirm. They are taken out of
	/// MenuOptions and destroyed on redraw.
	/// </summary>
	private List<MenuOption> CustomOptions { get; set; }

	private MenuOption BackOption { get; set; }

	private MenuOption SchemeOption { get; set; }

	/// <summary>
	/// Action currently being rebound. The conflict checks and the setters read it when input
	/// arrives.
	/// </summary>
	private InputType WaitingForInput { get; set; }

	private CustomControlManager CustomControlManager { get; set; }

	private GUIElement WaitingForInputText { get; set; }

	/// <summary>
	/// Set when a back press was turned into the save prompt instead of an exit.
	/// </summary>
	public bool TriedToExitViaBackButton { get; set; }

	public bool TriedToExitViaUnpause { get; set; }

	/// <summary>
	/// Scheme index the player tried to switch to while edits were unsaved; -1 means none.
	/// </summary>
	public int TriedToChangeToControlScheme { get; set; }

	/// <summary>
	/// When false, the scheme row offers no third entry and a stored layout of 2 falls back to 0.
	/// </summary>
	public static bool UsingCustomScheme = true;

	/// <summary>
	/// True only for a recognised controller type; otherwise the scheme row is never created.
	/// </summary>
	private bool CanChangeScheme { get; set; }

	/// <summary>
	/// Coroutine name used for both start and stop. Unity's StopCoroutine(string) only stops
	/// coroutines started through the string overload.
	/// </summary>
	private const string ROUTINE_WAITING_FOR_INPUT = "RoutineWaitingForInput";

	public override void Initiate(UISystem uiSystem, Stage stage)
	{
		base.Initiate(uiSystem, stage);
		// No pending scheme change until an arrow press is deferred by the save prompt.
		TriedToChangeToControlScheme = -1;
	}

	public override void CreateMenu()
	{
		base.CreateMenu();
		InputManager = Stage.InputManager;
		Gamepad = InputManager.Gamepad;
		// An unknown controller has no preset choice and is forced onto the custom layout further
		// down.
		if (Gamepad != GamePadType.Unknown)
		{
			CanChangeScheme = true;
		}
		// Added per menu instance and destroyed again in ClearMenu.
		CustomControlManager = base.gameObject.AddComponent<CustomControlManager>();
		CustomControlManager.Initiate(this, InputManager);
		// Unknown controllers reuse the Xbox image.
		string gamepadLayoutPrefabStr = GetGamepadLayoutPrefabStr();
		string path = PathFinder.ForUIPrefab(gamepadLayoutPrefabStr);
		UISystem.CreateControlMenuBackground();
		GamepadLayoutImage = GameObjectFactory.CreateObject(path);
		GamepadLayoutImage.transform.SetParent(MenuPanel.transform);
		GamepadLayoutImage.transform.localPosition = Vector3.zero;
		GamepadLayoutImage.transform.localScale = new Vector3(GamepadScale, GamepadScale, 1f);
		GamepadLayoutImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -23f);
		GUIElement heading = UISystem.CreateHeading("Gamepad Settings", MenuPanel.transform, new Vector2(0f, 191f));
		Vector2 schemePosition = new Vector2(0f, 145f);
		if (CanChangeScheme)
		{
			SchemeOption = CreateMenuOption("Scheme", MenuPanel.transform, schemePosition);
			SchemeOption.ChangeIntoArrowOption(40f, new Vector2(90f, 0f));
			// Options are added in order, so positions 0, 1 and 2 line up with GamepadLayout
			// values 0, 1 and 2 passed to SetArrowOptionCurrent below.
			SchemeOption.AddArrowOption("A", ChangeLayoutArrow);
			SchemeOption.AddArrowOption("B", ChangeLayoutArrow);
			if (UsingCustomScheme)
			{
				SchemeOption.AddArrowOption("C", ChangeLayoutArrow);
			}
		}
		else
		{
			// With no scheme row the heading moves down from 191 to 184.
			heading.SetPosition(new Vector2(0f, 184f));
		}
		// The countdown prompt sits where the scheme row is, which is why ActivateInputRoutine
		// hides that row while waiting.
		WaitingForInputText = UISystem.CreateText(string.Empty, MenuPanel.transform, schemePosition);
		WaitingForInputText.Text.color = new Color(1f, 0.6431f, 0f);
		BackOption = CreateMenuOption("Back", MenuPanel.transform, new Vector2(0f, -190f), delegate
		{
			BackOptionPressed();
		});
		// Button images are hidden; the objects remain only as anchors for label lines.
		GamepadButtons = GamepadLayoutImage.GetComponentsInChildren<GamepadButton>();
		foreach (GamepadButton gamepadButton in GamepadButtons)
		{
			gamepadButton.GetComponent<UnityEngine.UI.Image>().enabled = false;
		}
		// Keeps the stored layout within the arrow options that exist when the third one was not
		// added.
		if (!UsingCustomScheme && Stage.InputManager.GamepadLayout == 2)
		{
			Stage.InputManager.GamepadLayout = 0;
		}
		if (CanChangeScheme)
		{
			SchemeOption.SetArrowOptionCurrent(Stage.InputManager.GamepadLayout);
		}
		else
		{
			// Without a scheme row, the custom layout is stored for this controller and drawn
			// straight away.
			InputManager.SetLayoutPreferenceForGamepad(Gamepad, 2);
			UpdateMenu();
		}
		// Runs for as long as the menu is active.
		StartCoroutine(RoutineUpdateGamepadConnection());
		TriedToExitViaBackButton = false;
		TriedToExitViaUnpause = false;
	}

	/// <summary>
	/// Rebuilds the screen from scratch for the current layout, so it is called again after each
	/// scheme change.
	/// </summary>
	public override void UpdateMenu()
	{
		DestroyAllLabels();
		if (InputManager.GamepadLayout < 2)
		{
			ShowGamepadLayout();
		}
		else
		{
			ShowCustomGamepadLayout();
		}
	}

	private void ShowGamepadLayout()
	{
		// The custom view moves the back option lower, so the preset view puts it back.
		BackOption.SetPosition(new Vector2(0f, -190f));
		GamepadLayoutImage.GetComponent<UnityEngine.UI.Image>().enabled = true;
		LineRenderers = new List<UILineRenderer>();
		Labels = new List<GUIElement>();
		// A Dictionary's Keys and Values enumerate in the same order, so index j in both lists
		// refers to the same entry.
		List<InputType> inputTypes = new List<InputType>(InputManager.JoystickInputs.Keys);
		List<KeyCode> keyCodes = new List<KeyCode>(InputManager.JoystickInputs.Values);
		foreach (GamepadButton gamepadButton in GamepadButtons)
		{
			// A face button is labelled with every action bound to its key code. Unbound (None)
			// entries are skipped, and a button with no actions gets no line.
			if (gamepadButton.GamepadInputType == GamepadInputType.BUTTON)
			{
				List<InputType> buttonInputTypes = new List<InputType>();
				for (int j = 0; j < inputTypes.Count; j++)
				{
					if (gamepadButton.KeyCode == keyCodes[j] && keyCodes[j] != KeyCode.None)
					{
						buttonInputTypes.Add(inputTypes[j]);
					}
				}
				if (buttonInputTypes.Count > 0)
				{
					DrawGamepadLabelLine(gamepadButton, buttonInputTypes);
				}
			}
			else if (gamepadButton.GamepadInputType == InputManager.JoystickMovementInputType)
			{
				List<InputType> movementInputTypes = new List<InputType>();
				movementInputTypes.Add(InputType.P_MOVEMENT);
				DrawGamepadLabelLine(gamepadButton, movementInputTypes);
			}
			else
			{
				// Any other input type is drawn only when it is the one currently used for weapon
				// change.
				if (gamepadButton.GamepadInputType != InputManager.JoystickChangeWeaponInputType)
				{
					continue;
				}
				List<InputType> changeWeaponInputTypes = new List<InputType>();
				changeWeaponInputTypes.Add(InputType.P_CHANGE_WEAPON);
				// On a stick, three arrows are placed 18.5 units from its centre at 0, 90 and 180
				// degrees. They go into Labels so they are destroyed with them.
				if (gamepadButton.GamepadInputType != GamepadInputType.D_PAD)
				{
					float[] arrowRotations = new float[3] { 0f, 90f, 180f };
					float arrowOffset = 18.5f;
					Vector2[] arrowPositions = new Vector2[3]
					{
						new Vector2(arrowOffset, 0f),
						new Vector2(-1f, arrowOffset),
						new Vector2(-arrowOffset, -1f)
					};
					for (int j = 0; j < 3; j++)
					{
						Vector2 anchoredPosition = arrowPositions[j];
						GUIElement arrow = UISystem.CreateGUIElement(UISystem.MenuArrowObj, gamepadButton.transform, anchoredPosition);
						arrow.SetRotation(arrowRotations[j]);
						arrow.SetWidthAndHeight(new Vector2(32f, 28f));
						arrow.SetImageToBright();
						Labels.Add(arrow);
					}
				}
				DrawGamepadLabelLine(gamepadButton, changeWeaponInputTypes);
			}
		}
		// Each hint is a title plus a line of text. For j = 0 the title sits at (-380, -141) and
		// the text at (-380, -160.5); further hints would step down by 47.5.
		string[] hintTitles = new string[1] { "Mana Blast:" };
		string[] hintTexts = new string[1] { "Down + Mana Spirit" };
		float hintX = -380f;
		float hintY = -141f;
		float hintTextOffsetY = -19.5f;
		float hintSpacingY = -47.5f;
		for (int j = 0; j < hintTitles.Length; j++)
		{
			float y = hintY + hintSpacingY * j;
			GUIElement hintTitle = UISystem.CreateText(hintTitles[j], MenuPanel.transform, new Vector2(hintX, y));
			hintTitle.Text.alignment = TextAnchor.MiddleLeft;
			hintTitle.Text.fontSize = 18;
			GUIElement hintText = UISystem.CreateText(hintTexts[j], MenuPanel.transform, new Vector2(hintX, y + hintTextOffsetY));
			hintText.Text.alignment = TextAnchor.MiddleLeft;
			hintText.Text.fontSize = 18;
			hintText.Text.color = new Color(0.396f, 0.6039f, 0.5843f);
			Labels.Add(hintTitle);
			Labels.Add(hintText);
		}
	}

	/// <summary>
	/// Builds one row per rebindable action, then the reset, confirm and back options below them.
	/// </summary>
	private void ShowCustomGamepadLayout()
	{
		GamepadLayoutImage.GetComponent<UnityEngine.UI.Image>().enabled = false;
		CustomOptions = new List<MenuOption>();
		Vector2 optionPosition = new Vector2(0f, 95f);
		InputTypeList = new List<InputType>();
		InputTypeList.Add(InputType.P_MOVE_UP);
		InputTypeList.Add(InputType.P_MOVE_DOWN);
		InputTypeList.Add(InputType.P_MOVE_LEFT);
		InputTypeList.Add(InputType.P_MOVE_RIGHT);
		InputTypeList.Add(InputType.P_JUMP);
		InputTypeList.Add(InputType.P_ATTACK);
		InputTypeList.Add(InputType.P_BLOCK);
		InputTypeList.Add(InputType.P_DODGE);
		InputTypeList.Add(InputType.P_MANABALL);
		InputTypeList.Add(InputType.P_WEAPON_STEELSWORD);
		InputTypeList.Add(InputType.P_WEAPON_FIRESWORD);
		InputTypeList.Add(InputType.P_WEAPON_ICEAXE);
		InputTypeList.Add(InputType.UI_PAUSE);
		InputTypeList.Add(InputType.UI_ENTER);
		InputTypeList.Add(InputType.UI_BACK);
		ActionInputList = new List<GUIElement>();
		// Rows fill column 0 at x -365 and then column 1 at x 30. For index 9 that gives column 1,
		// row 1, position (30, 70). With two column entries the list fits at most 16 rows.
		int rowsPerColumn = 8;
		float rowSpacing = -25f;
		float[] columnX = new float[2] { -365f, 30f };
		int column = 0;
		int row = 0;
		int inputIndex = 0;
		while (inputIndex < InputTypeList.Count)
		{
			Vector2 position = optionPosition + new Vector2(columnX[column], row * rowSpacing);
			MenuOption menuOption = CreateMenuOption(InputManager.GetActionTypeStr(InputTypeList[inputIndex]), MenuPanel.transform, position);
			menuOption.Text.fontSize = 22;
			menuOption.Text.alignment = TextAnchor.MiddleLeft;
			// The row's index is handed to SelectInput when it is chosen.
			menuOption.CallFunctionInt = SelectInput;
			menuOption.IntCallId = inputIndex;
			CustomOptions.Add(menuOption);
			// Binding text sits 340 units right of its label and is filled by ShowInputText.
			GUIElement inputText = UISystem.CreateText(string.Empty, MenuPanel.transform, position + new Vector2(340f, 0f));
			inputText.Text.fontSize = 22;
			inputText.Text.alignment = TextAnchor.MiddleRight;
			inputText.Text.color = new Color(242f / 255f, 183f / 255f, 30f / 255f);
			ActionInputList.Add(inputText);
			row++;
			if (row == rowsPerColumn)
			{
				row = 0;
				column++;
			}
			inputIndex++;
		}
		// Removing and re-adding the back option keeps it last in MenuOptions, after reset and
		// confirm.
		MenuOptions.Remove(BackOption);
		optionPosition = new Vector2(0f, -130f);
		MenuOption resetOption = CreateMenuOption("Reset To Defaults", MenuPanel.transform, optionPosition, delegate
		{
			ResetToDefaults();
		});
		CustomOptions.Add(resetOption);
		optionPosition += MenuOptionSpacing;
		MenuOption confirmOption = CreateMenuOption("Confirm Changes", MenuPanel.transform, optionPosition, delegate
		{
			ConfirmChanges();
		});
		CustomOptions.Add(confirmOption);
		optionPosition += MenuOptionSpacing;
		BackOption.SetPosition(optionPosition);
		MenuOptions.Add(BackOption);
		ShowInputText();
	}

	/// <summary>
	/// Writes the current binding from CurrentGameData into each row. It runs after every change so
	/// the rows always show the edit buffer, not the saved bindings.
	/// </summary>
	private void ShowInputText()
	{
		for (int i = 0; i < InputTypeList.Count; i++)
		{
			InputType inputType = InputTypeList[i];
			string text = string.Empty;
			// Up/down share one Y axis, and left/right share one X axis. Each pair shows opposite
			// signs. The sign shown matches the sign of the deflection captured by SetAxis:
			// binding Up from a value below 0 stores inverter -1, so Up reads "- " and Down reads
			// "+ " on the same axis.
			if (inputType == InputType.P_MOVE_UP || inputType == InputType.P_MOVE_DOWN || inputType == InputType.P_MOVE_LEFT || inputType == InputType.P_MOVE_RIGHT)
			{
				if (inputType == InputType.P_MOVE_UP)
				{
					if (CurrentGameData.GamepadMovementYInverter == -1)
					{
						text += "- ";
					}
					else
					{
						text += "+ ";
					}
					text += Constants.Axis.GetDisplayNameOfAxis(CurrentGameData.GamepadMovementY, InputManager.Gamepad);
				}
				else if (inputType == InputType.P_MOVE_DOWN)
				{
					if (CurrentGameData.GamepadMovementYInverter == 1)
					{
						text += "- ";
					}
					else
					{
						text += "+ ";
					}
					text += Constants.Axis.GetDisplayNameOfAxis(CurrentGameData.GamepadMovementY, InputManager.Gamepad);
				}
				else if (inputType == InputType.P_MOVE_LEFT)
				{
					if (CurrentGameData.GamepadMovementXInverter == 1)
					{
						text += "- ";
					}
					else
					{
						text += "+ ";
					}
					text += Constants.Axis.GetDisplayNameOfAxis(CurrentGameData.GamepadMovementX, InputManager.Gamepad);
				}
				else if (inputType == InputType.P_MOVE_RIGHT)
				{
					if (CurrentGameData.GamepadMovementXInverter == -1)
					{
						text += "- ";
					}
					else
					{
						text += "+ ";
					}
					text += Constants.Axis.GetDisplayNameOfAxis(CurrentGameData.GamepadMovementX, InputManager.Gamepad);
				}
			}
			else if (inputType == InputType.P_WEAPON_STEELSWORD || inputType == InputType.P_WEAPON_FIRESWORD || inputType == InputType.P_WEAPON_ICEAXE)
			{
				if (inputType == InputType.P_WEAPON_STEELSWORD)
				{
					if (CurrentGameData.GamepadChangeWeaponYInverter == -1)
					{
						text += "- ";
					}
					else
					{
						text += "+ ";
					}
					text += Constants.Axis.GetDisplayNameOfAxis(CurrentGameData.GamepadChangeWeaponY, InputManager.Gamepad);
				}
				else if (inputType == InputType.P_WEAPON_FIRESWORD)
				{
					if (CurrentGameData.GamepadChangeWeaponXInverter == 1)
					{
						text += "- ";
					}
					else
					{
						text += "+ ";
					}
					text += Constants.Axis.GetDisplayNameOfAxis(CurrentGameData.GamepadChangeWeaponX, InputManager.Gamepad);
				}
				else if (inputType == InputType.P_WEAPON_ICEAXE)
				{
					if (CurrentGameData.GamepadChangeWeaponXInverter == -1)
					{
						text += "- ";
					}
					else
					{
						text += "+ ";
					}
					text += Constants.Axis.GetDisplayNameOfAxis(CurrentGameData.GamepadChangeWeaponX, InputManager.Gamepad);
				}
			}
			else
			{
				switch (inputType)
				{
				case InputType.P_ATTACK:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadAttack, InputManager.Gamepad);
					break;
				case InputType.P_DODGE:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadDodge, InputManager.Gamepad);
					break;
				case InputType.P_JUMP:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadJump, InputManager.Gamepad);
					break;
				case InputType.P_MANABALL:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadManaball, InputManager.Gamepad);
					break;
				case InputType.P_BLOCK:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadBlock, InputManager.Gamepad);
					break;
				case InputType.UI_ENTER:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadMenuEnter, InputManager.Gamepad);
					break;
				case InputType.UI_BACK:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadMenuBack, InputManager.Gamepad);
					break;
				case InputType.UI_PAUSE:
					text += Constants.GamepadButtons.GetDisplayNameOfGamepadButton(CurrentGameData.GamepadMenuPause, InputManager.Gamepad);
					break;
				}
			}
			// Row i of ActionInputList belongs to InputTypeList[i].
			ActionInputList[i].Text.text = text;
		}
	}

	private string GetGamepadLayoutPrefabStr()
	{
		switch (Gamepad)
		{
		case GamePadType.PS4:
			return "Gamepad Layout PS4";
		case GamePadType.Xbox:
		case GamePadType.Unknown:
			return "Gamepad Layout XBox";
		// Any other controller type yields null.
		default:
			return null;
		}
	}

	/// <summary>
	/// Clears elements from either view. Lists that were never built are null and skipped, and each
	/// is nulled afterwards so a repeated call does nothing.
	/// </summary>
	private void DestroyAllLabels()
	{
		if (CustomOptions != null)
		{
			foreach (MenuOption customOption in CustomOptions)
			{
				// Options must leave MenuOptions before their objects are destroyed, or navigation
				// would keep destroyed entries.
				MenuOptions.Remove(customOption);
				UnityEngine.Object.Destroy(customOption.gameObject);
			}
		}
		CustomOptions = null;
		if (ActionInputList != null)
		{
			foreach (GUIElement actionInput in ActionInputList)
			{
				UnityEngine.Object.Destroy(actionInput.gameObject);
			}
		}
		ActionInputList = null;
		if (LineRenderers != null && LineRenderers.Count > 0)
		{
			foreach (UILineRenderer lineRenderer in LineRenderers)
			{
				UnityEngine.Object.Destroy(lineRenderer.gameObject);
			}
			foreach (GUIElement label in Labels)
			{
				UnityEngine.Object.Destroy(label.gameObject);
			}
		}
		LineRenderers = null;
		Labels = null;
	}

	/// <summary>
	/// Diagonal directions are not normalised. A diagonal segment of length L moves L along both
	/// axes.
	/// </summary>
	private Vector2 GetLineDir(UILineDirectionType type)
	{
		switch (type)
		{
		case UILineDirectionType.UP:
			return new Vector2(0f, 1f);
		case UILineDirectionType.UP_RIGHT:
			return new Vector2(1f, 1f);
		case UILineDirectionType.RIGHT:
			return new Vector2(1f, 0f);
		case UILineDirectionType.DOWN_RIGHT:
			return new Vector2(1f, -1f);
		case UILineDirectionType.DOWN:
			return new Vector2(0f, -1f);
		case UILineDirectionType.DOWN_LEFT:
			return new Vector2(-1f, -1f);
		case UILineDirectionType.LEFT:
			return new Vector2(-1f, 0f);
		case UILineDirectionType.UP_LEFT:
			return new Vector2(-1f, 1f);
		default:
			return Vector2.zero;
		}
	}

	/// <summary>
	/// The line starts at the button's anchored position and adds one segment per direction entry.
	/// From (10, 20), UP_RIGHT with length 30 then RIGHT with length 50 gives points (40, 50) and
	/// (90, 50). Each action then gets a label at the line's end.
	/// </summary>
	private void DrawGamepadLabelLine(GamepadButton button, List<InputType> inputTypes)
	{
		// One more point than there are segments, since the button's position is the first point;
		// LineLengths must have at least as many entries as UILineDirection.
		Vector2[] linePoints = new Vector2[button.UILineDirection.Length + 1];
		for (int i = 0; i < linePoints.Length; i++)
		{
			if (i == 0)
			{
				linePoints[i] = button.GetComponent<RectTransform>().anchoredPosition;
			}
			else
			{
				linePoints[i] = linePoints[i - 1] + GetLineDir(button.UILineDirection[i - 1]) * button.LineLengths[i - 1];
			}
		}
		UILineRenderer lineRenderer = UISystem.CreateLineRenderer(GamepadLayoutImage.transform, Vector2.zero);
		lineRenderer.Points = linePoints;
		LineRenderers.Add(lineRenderer);
		float labelScale = 0.85f;
		Vector2 lineEnd = linePoints[linePoints.Length - 1];
		float labelSpacing = 20f;
		for (int j = 0; j < inputTypes.Count; j++)
		{
			// Labels for several actions on one button are spread vertically around the line end,
			// 20 units apart, via GetSpacedPosition.
			Vector2 position = lineEnd + new Vector2(0f, Calculations.GetSpacedPosition(j, inputTypes.Count, labelSpacing));
			GUIElement label = UISystem.CreateGUIElement(UISystem.GamepadLabelObj, GamepadLayoutImage.transform, position);
			label.transform.localScale = new Vector3(labelScale, labelScale, 1f);
			label.Text.text = InputManager.GetActionTypeStr(inputTypes[j]);
			label.SetWidthAndHeight(GetLabelSize(inputTypes[j]));
			Labels.Add(label);
		}
	}

	/// <summary>
	/// Width suits the label text. Weapon change is twice the usual 25 height, and unlisted types
	/// get zero size.
	/// </summary>
	private Vector2 GetLabelSize(InputType inputType)
	{
		float labelHeight = 25f;
		switch (inputType)
		{
		case InputType.P_MOVEMENT:
			return new Vector2(90f, labelHeight);
		case InputType.P_CHANGE_WEAPON:
			return new Vector2(90f, labelHeight * 2f);
		case InputType.P_JUMP:
			return new Vector2(90f, labelHeight);
		case InputType.P_ATTACK:
			return new Vector2(90f, labelHeight);
		case InputType.P_DECAP:
			return new Vector2(146f, labelHeight);
		case InputType.P_BLOCK:
			return new Vector2(90f, labelHeight);
		case InputType.P_DODGE:
			return new Vector2(90f, labelHeight);
		case InputType.P_MANABALL:
			return new Vector2(119f, labelHeight);
		case InputType.P_MANABOMB:
			return new Vector2(90f, labelHeight);
		case InputType.UI_PAUSE:
			return new Vector2(90f, labelHeight);
		case InputType.UI_ENTER:
			return new Vector2(146f, labelHeight);
		case InputType.UI_BACK:
			return new Vector2(116f, labelHeight);
		default:
			return Vector2.zero;
		}
	}

	/// <summary>
	/// Checks once per frame. If the controller disconnects, it returns to the controls menu, but
	/// not while the menu is busy with a transition or overlay.
	/// </summary>
	private IEnumerator RoutineUpdateGamepadConnection()
	{
		while (IsActive)
		{
			if (!InputManager.JoystickConnected && !UISystem.MenuBusy)
			{
				UISystem.CreateControlsMenu();
			}
			yield return null;
		}
	}

	/// <summary>
	/// Menu-specific teardown only runs while the menu is still active, before the base class
	/// clears it.
	/// </summary>
	public override void ClearMenu()
	{
		if (IsActive)
		{
			DestroyAllLabels();
			UISystem.RemoveControlMenuBackground();
			UnityEngine.Object.Destroy(CustomControlManager);
		}
		base.ClearMenu();
	}

	/// <summary>
	/// The seven directional actions are bound from a stick or pad axis (prompt kind 0). Every
	/// other action waits for a button (kind 1).
	/// </summary>
	public void SelectInput(int inputSlot)
	{
		InputType inputType = InputTypeList[inputSlot];
		WaitingForInput = inputType;
		if (inputType == InputType.P_MOVE_UP || inputType == InputType.P_MOVE_DOWN || inputType == InputType.P_MOVE_LEFT || inputType == InputType.P_MOVE_RIGHT || inputType == InputType.P_WEAPON_STEELSWORD || inputType == InputType.P_WEAPON_FIRESWORD || inputType == InputType.P_WEAPON_ICEAXE)
		{
			CustomControlManager.StartWaitForGamepadAxisInput();
			ActivateInputRoutine(0);
		}
		else
		{
			CustomControlManager.StartWaitForGamepadButtonInput();
			ActivateInputRoutine(1);
		}
	}

	private void ActivateInputRoutine(int inputKind)
	{
		if (CanChangeScheme)
		{
			SchemeOption.gameObject.SetActive(false);
		}
		// Started by name so InputHasBeenSet can stop it with StopCoroutine(string).
		StartCoroutine(ROUTINE_WAITING_FOR_INPUT, inputKind);
	}

	/// <summary>
	/// Counts down from 5, dropping by one each time Stage.FrameCounter adds up to 1; overshoot is
	/// discarded. The display shows 5 through 0. The loop ends when the count reaches -1, after six
	/// such steps, and then gives up waiting as if input had been set.
	/// </summary>
	private IEnumerator RoutineWaitingForInput(int inputKind)
	{
		string prompt = string.Empty;
		switch (inputKind)
		{
		case 0:
			prompt = "Waiting for Directional Input:  ";
			break;
		case 1:
			prompt = "Waiting for Button Input:  ";
			break;
		}
		int secondsRemaining = 5;
		string secondsText = secondsRemaining.ToString();
		WaitingForInputText.Text.text = prompt + secondsText;
		float frameCounter = 0f;
		while (secondsRemaining > -1)
		{
			frameCounter += Stage.FrameCounter;
			if (frameCounter >= 1f)
			{
				frameCounter = 0f;
				secondsRemaining--;
				if (secondsRemaining >= 0)
				{
					secondsText = secondsRemaining.ToString();
					WaitingForInputText.Text.text = prompt + secondsText;
				}
			}
			yield return null;
		}
		CustomControlManager.CancelInputWait();
		InputHasBeenSet();
	}

	/// <summary>
	/// The conflict check must run first because it reads the action's previous axis from
	/// CurrentGameData before SetAxis overwrites it.
	/// </summary>
	public void AxisReceived(string axisStr, float axisFloat)
	{
		CheckForOtherInputsUsingAxis(axisStr, axisFloat);
		SetAxis(WaitingForInput, axisStr, axisFloat);
		UISystem.SoundPlayer.PlaySound(SoundIdentifier.UI_MenuSide);
		// Marks all four directions as held in UISystem right after a stick input was captured.
		UISystem.UpHeld = true;
		UISystem.DownHeld = true;
		UISystem.LeftHeld = true;
		UISystem.RightHeld = true;
		InputHasBeenSet();
	}

	/// <summary>
	/// Stores the axis for the action's group and derives the inverter from the sign of the
	/// captured value. Zero counts as positive. Setting one member of a pair also changes its
	/// partner, since both read the same axis and inverter.
	/// </summary>
	private void SetAxis(InputType type, string axisStr, float axisFloat)
	{
		switch (type)
		{
		case InputType.P_MOVE_UP:
			CurrentGameData.GamepadMovementY = axisStr;
			if (axisFloat < 0f)
			{
				CurrentGameData.GamepadMovementYInverter = -1;
			}
			else
			{
				CurrentGameData.GamepadMovementYInverter = 1;
			}
			break;
		case InputType.P_MOVE_DOWN:
			CurrentGameData.GamepadMovementY = axisStr;
			if (axisFloat < 0f)
			{
				CurrentGameData.GamepadMovementYInverter = 1;
			}
			else
			{
				CurrentGameData.GamepadMovementYInverter = -1;
			}
			break;
		case InputType.P_MOVE_LEFT:
			CurrentGameData.GamepadMovementX = axisStr;
			if (axisFloat < 0f)
			{
				CurrentGameData.GamepadMovementXInverter = 1;
			}
			else
			{
				CurrentGameData.GamepadMovementXInverter = -1;
			}
			break;
		case InputType.P_MOVE_RIGHT:
			CurrentGameData.GamepadMovementX = axisStr;
			if (axisFloat < 0f)
			{
				CurrentGameData.GamepadMovementXInverter = -1;
			}
			else
			{
				CurrentGameData.GamepadMovementXInverter = 1;
			}
			break;
		case InputType.P_WEAPON_STEELSWORD:
			CurrentGameData.GamepadChangeWeaponY = axisStr;
			if (axisFloat < 0f)
			{
				CurrentGameData.GamepadChangeWeaponYInverter = -1;
			}
			else
			{
				CurrentGameData.GamepadChangeWeaponYInverter = 1;
			}
			break;
		case InputType.P_WEAPON_FIRESWORD:
			CurrentGameData.GamepadChangeWeaponX = axisStr;
			if (axisFloat < 0f)
			{
				CurrentGameData.GamepadChangeWeaponXInverter = 1;
			}
			else
			{
				CurrentGameData.GamepadChangeWeaponXInverter = -1;
			}
			break;
		case InputType.P_WEAPON_ICEAXE:
			CurrentGameData.GamepadChangeWeaponX = axisStr;
			if (axisFloat < 0f)
			{
				CurrentGameData.GamepadChangeWeaponXInverter = -1;
			}
			else
			{
				CurrentGameData.GamepadChangeWeaponXInverter = 1;
			}
			break;
		}
	}

	/// <summary>
	/// Swaps axes when the new one is already used elsewhere. Example: Up on "Y", Left on "X";
	/// binding Up to "X" at +0.8 first moves the X pair onto "Y" with inverter -1. SetAxis then
	/// puts "X" on the Y pair with inverter 1. The moved pair's sign comes from the new input, not
	/// its old one.
	/// </summary>
	private void CheckForOtherInputsUsingAxis(string axisStr, float axisFloat)
	{
		string previousAxis = string.Empty;
		switch (WaitingForInput)
		{
		case InputType.P_MOVE_UP:
		case InputType.P_MOVE_DOWN:
			previousAxis = CurrentGameData.GamepadMovementY;
			break;
		case InputType.P_MOVE_LEFT:
		case InputType.P_MOVE_RIGHT:
			previousAxis = CurrentGameData.GamepadMovementX;
			break;
		case InputType.P_WEAPON_STEELSWORD:
			previousAxis = CurrentGameData.GamepadChangeWeaponY;
			break;
		case InputType.P_WEAPON_FIRESWORD:
		case InputType.P_WEAPON_ICEAXE:
			previousAxis = CurrentGameData.GamepadChangeWeaponX;
			break;
		}
		InputType[] axisInputTypes = new InputType[7]
		{
			InputType.P_MOVE_UP,
			InputType.P_MOVE_DOWN,
			InputType.P_MOVE_LEFT,
			InputType.P_MOVE_RIGHT,
			InputType.P_WEAPON_STEELSWORD,
			InputType.P_WEAPON_FIRESWORD,
			InputType.P_WEAPON_ICEAXE
		};
		foreach (InputType inputType in axisInputTypes)
		{
			// The partner of the waiting action shares its storage, so for it this check only
			// reassigns the axis already stored before SetAxis overwrites it.
			if (inputType == WaitingForInput)
			{
				continue;
			}
			switch (inputType)
			{
			case InputType.P_MOVE_UP:
			case InputType.P_MOVE_DOWN:
				if (CurrentGameData.GamepadMovementY == axisStr)
				{
					SetAxis(InputType.P_MOVE_UP, previousAxis, axisFloat);
				}
				break;
			case InputType.P_MOVE_LEFT:
			case InputType.P_MOVE_RIGHT:
				if (CurrentGameData.GamepadMovementX == axisStr)
				{
					SetAxis(InputType.P_MOVE_LEFT, previousAxis, axisFloat);
				}
				break;
			case InputType.P_WEAPON_STEELSWORD:
				if (CurrentGameData.GamepadChangeWeaponY == axisStr)
				{
					SetAxis(InputType.P_WEAPON_STEELSWORD, previousAxis, axisFloat);
				}
				break;
			case InputType.P_WEAPON_FIRESWORD:
			case InputType.P_WEAPON_ICEAXE:
				if (CurrentGameData.GamepadChangeWeaponX == axisStr)
				{
					SetAxis(InputType.P_WEAPON_FIRESWORD, previousAxis, axisFloat);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The conflict check runs first so it can read the button the action had before.
	/// </summary>
	public void ButtonReceived(KeyCode kc)
	{
		CheckForOtherInputsUsingButton(kc);
		SetButton(WaitingForInput, kc);
		UISystem.SoundPlayer.PlaySound(SoundIdentifier.UI_MenuSide);
		InputHasBeenSet();
	}

	/// <summary>
	/// Only the custom layout can have unsaved edits. Any difference between the CurrentGameData
	/// buffer and InputManager's live axes, inverters or button codes counts as a change.
	/// </summary>
	private bool HaveChangesBeenMade()
	{
		bool result = false;
		if (InputManager.GamepadLayout == 2 && (CurrentGameData.GamepadMovementX != InputManager.JoystickXAxisStr || CurrentGameData.GamepadMovementY != InputManager.JoystickYAxisStr || CurrentGameData.GamepadMovementXInverter != InputManager.JoystickXInverter || CurrentGameData.GamepadMovementYInverter != InputManager.JoystickYInverter || CurrentGameData.GamepadChangeWeaponX != InputManager.JoystickChangeWeaponXAxisStr || CurrentGameData.GamepadChangeWeaponY != InputManager.JoystickChangeWeaponYAxisStr || CurrentGameData.GamepadChangeWeaponXInverter != InputManager.JoystickChangeWeaponXInverter || CurrentGameData.GamepadChangeWeaponYInverter != InputManager.JoystickChangeWeaponYInverter || CurrentGameData.GamepadJump != InputManager.JoystickInputs[InputType.P_JUMP] || CurrentGameData.GamepadDodge != InputManager.JoystickInputs[InputType.P_DODGE] || CurrentGameData.GamepadAttack != InputManager.JoystickInputs[InputType.P_ATTACK] || CurrentGameData.GamepadBlock != InputManager.JoystickInputs[InputType.P_BLOCK] || CurrentGameData.GamepadManaball != InputManager.JoystickInputs[InputType.P_MANABALL] || CurrentGameData.GamepadMenuEnter != InputManager.JoystickInputs[InputType.UI_ENTER] || CurrentGameData.GamepadMenuBack != InputManager.JoystickInputs[InputType.UI_BACK] || CurrentGameData.GamepadMenuPause != InputManager.JoystickInputs[InputType.UI_PAUSE]))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Swaps buttons only among Enter, Back and Pause. Example: Enter on A and Back on B; binding
	/// Enter to B gives Back A. When a gameplay action is being rebound, the Contains check skips
	/// every entry, so duplicates there are not resolved.
	/// </summary>
	private void CheckForOtherInputsUsingButton(KeyCode kc)
	{
		KeyCode previousButton = KeyCode.None;
		switch (WaitingForInput)
		{
		case InputType.UI_ENTER:
			previousButton = CurrentGameData.GamepadMenuEnter;
			break;
		case InputType.UI_BACK:
			previousButton = CurrentGameData.GamepadMenuBack;
			break;
		case InputType.UI_PAUSE:
			previousButton = CurrentGameData.GamepadMenuPause;
			break;
		}
		List<InputType> menuInputTypes = new List<InputType>();
		menuInputTypes.Add(InputType.UI_ENTER);
		menuInputTypes.Add(InputType.UI_BACK);
		menuInputTypes.Add(InputType.UI_PAUSE);
		for (int i = 0; i < menuInputTypes.Count; i++)
		{
			InputType inputType = menuInputTypes[i];
			if (inputType == WaitingForInput || !menuInputTypes.Contains(WaitingForInput))
			{
				continue;
			}
			switch (inputType)
			{
			case InputType.UI_ENTER:
				if (CurrentGameData.GamepadMenuEnter == kc)
				{
					SetButton(InputType.UI_ENTER, previousButton);
				}
				break;
			case InputType.UI_BACK:
				if (CurrentGameData.GamepadMenuBack == kc)
				{
					SetButton(InputType.UI_BACK, previousButton);
				}
				break;
			case InputType.UI_PAUSE:
				if (CurrentGameData.GamepadMenuPause == kc)
				{
					SetButton(InputType.UI_PAUSE, previousButton);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Types without a button field, such as the axis actions, are ignored.
	/// </summary>
	private void SetButton(InputType type, KeyCode kc)
	{
		switch (type)
		{
		case InputType.P_JUMP:
			CurrentGameData.GamepadJump = kc;
			break;
		case InputType.P_DODGE:
			CurrentGameData.GamepadDodge = kc;
			break;
		case InputType.P_ATTACK:
			CurrentGameData.GamepadAttack = kc;
			break;
		case InputType.P_MANABALL:
			CurrentGameData.GamepadManaball = kc;
			break;
		case InputType.P_BLOCK:
			CurrentGameData.GamepadBlock = kc;
			break;
		case InputType.UI_ENTER:
			CurrentGameData.GamepadMenuEnter = kc;
			break;
		case InputType.UI_BACK:
			CurrentGameData.GamepadMenuBack = kc;
			break;
		case InputType.UI_PAUSE:
			CurrentGameData.GamepadMenuPause = kc;
			break;
		}
	}

	/// <summary>
	/// Shared ending for a captured input and for the countdown running out. It stops the
	/// countdown, restores the scheme row and clears the prompt.
	/// </summary>
	private void InputHasBeenSet()
	{
		StopCoroutine(ROUTINE_WAITING_FOR_INPUT);
		if (CanChangeScheme)
		{
			SchemeOption.gameObject.SetActive(true);
		}
		WaitingForInputText.Text.text = string.Empty;
		StartCoroutine(RoutineRegainControl());
	}

	/// <summary>
	/// Waits until the end of the frame, so the rest of this frame still runs with the menu marked
	/// busy, then refreshes the rows and returns control.
	/// </summary>
	private IEnumerator RoutineRegainControl()
	{
		yield return new WaitForEndOfFrame();
		ShowInputText();
		UISystem.MenuBusy = false;
		UISystem.MenuActive = true;
	}

	private void ResetToDefaults()
	{
		// The reset goes through InputManager, and the rows are re-read from CurrentGameData
		// afterwards.
		InputManager.ResetCustomGamepadToDefault();
		ShowInputText();
		StartCoroutine(ShowMessageOverlay("Default Settings Restored"));
	}

	private void ConfirmChanges()
	{
		InputManager.ConfirmCustomGamepadChanges();
		StartCoroutine(ShowMessageOverlay("Changes Saved"));
	}

	/// <summary>
	/// Three timed steps follow the fade-in: after 0.11 the message appears. After 0.7 more it is
	/// removed and a 0.15 fade-out starts. After 0.1 more the loop ends and menu control returns,
	/// about 0.91 units of Stage.FrameCounter in total.
	/// </summary>
	private IEnumerator ShowMessageOverlay(string str)
	{
		Fader fader = UISystem.CreateFader(UISystem.transform);
		fader.Fade(0f, 1f, 0.15f);
		fader.AlphaMult = 0.825f;
		fader.SetFaderColour(FaderColourType.BLACK);
		GUIElement text = null;
		int state = 0;
		float counter = 0f;
		bool messageFinished = false;
		while (!messageFinished)
		{
			counter += Stage.FrameCounter;
			if (state == 0)
			{
				if (counter >= 0.11f)
				{
					text = UISystem.CreateText(str, UISystem.transform, Vector2.zero);
					text.Text.fontSize = 36;
					state++;
					counter = 0f;
				}
			}
			else if (state == 1)
			{
				if (counter >= 0.7f)
				{
					UnityEngine.Object.Destroy(text.gameObject);
					fader.Fade(1f, 0f, 0.15f);
					state++;
					counter = 0f;
				}
			}
			else if (state == 2 && counter >= 0.1f)
			{
				messageFinished = true;
				state++;
				counter = 0f;
			}
			yield return null;
		}
		UISystem.MenuBusy = false;
		UISystem.MenuActive = true;
	}

	/// <summary>
	/// Preset layouts switch at once. On the custom layout, unsaved edits open the save prompt
	/// instead, and the requested index is kept in TriedToChangeToControlScheme.
	/// </summary>
	private void ChangeLayoutArrow(int i)
	{
		if (InputManager.GamepadLayout < 2)
		{
			Stage.ArrowOption_GamepadLayout(i);
			return;
		}
		if (HaveChangesBeenMade())
		{
			TriedToChangeToControlScheme = i;
			UISystem.CreateSaveCustomGamepadChangesMenu();
		}
		else
		{
			Stage.ArrowOption_GamepadLayout(i);
		}
	}

	private void BackOptionPressed()
	{
		if (AttemptToExitViaPressingBack())
		{
			UISystem.CreateControlsMenu();
		}
	}

	/// <summary>
	/// Returns true when leaving is allowed now. Otherwise it opens the save prompt and flags the
	/// back press, so no exit happens yet.
	/// </summary>
	public bool AttemptToExitViaPressingBack()
	{
		bool changesMade = HaveChangesBeenMade();
		if (changesMade)
		{
			UISystem.CreateSaveCustomGamepadChangesMenu();
			TriedToExitViaBackButton = true;
		}
		return !changesMade;
	}

	/// <summary>
	/// Same check as the back path, but flags the attempt as an unpause.
	/// </summary>
	public bool AttemptToExitViaUnpause()
	{
		bool changesMade = HaveChangesBeenMade();
		if (changesMade)
		{
			UISystem.CreateSaveCustomGamepadChangesMenu();
			TriedToExitViaUnpause = true;
		}
		return !changesMade;
	}
}
