/*
 * Turns keyboard and gamepad state into game actions and axis values, and loads and saves the
 * bindings for each device through PlayerPrefs. Initiate creates the binding dictionaries and
 * applies the saved keyboard layout; Update then polls the connected joystick names every frame
 * and reloads gamepad bindings whenever the detected pad type changes. A gamepad layout is either
 * a built-in preset (0 or 1) or a custom set (2) stored as one PlayerPrefs entry per setting.
 * CurrentGameData serves as the editing copy of the custom gamepad bindings:
 * SetCurrentGameDataToInputs fills it from the live fields, and ConfirmCustomGamepadChanges copies
 * it back and saves. Gameplay code reads input through OnButtonDown/Release/Held and the GetAxis
 * family, which combine keyboard and pad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InputManager : MonoBehaviour {

	string KeyboardXAxisStr { get; set; }
	string KeyboardYAxisStr { get; set; }
	string KeyboardMenuXAxisStr { get; set; }
	string KeyboardMenuYAxisStr { get; set; }

	public string JoystickXAxisStr { get; set; }
	public string JoystickYAxisStr { get; set; }
	/// <summary>
	/// Axis multipliers of 1 or -1 that GetJoystickAxis applies to pad readings;
	/// SetDefaultButtonsForController resets them to 1 and sets -1 on stick Y axes.
	/// </summary>
	public int JoystickXInverter { get; set; }
	public int JoystickYInverter { get; set; }
	public string JoystickChangeWeaponXAxisStr { get; set; }
	public string JoystickChangeWeaponYAxisStr { get; set; }
	public int JoystickChangeWeaponXInverter { get; set; }
	public int JoystickChangeWeaponYInverter { get; set; }
	/// <summary>
	/// Set per layout by SetDefaultButtonsForController to record whether movement and weapon
	/// change use the left stick, right stick or d-pad.
	/// </summary>
	public GamepadInputType JoystickMovementInputType { get; set; }
	public GamepadInputType JoystickChangeWeaponInputType { get; set; }

	string JoystickMenuXAxisStr { get; set; }
	string JoystickMenuYAxisStr { get; set; }
	int JoystickMenuXInverter { get; set; }
	int JoystickMenuYInverter { get; set; }

	/// <summary>
	/// Action-to-key bindings per device; OnButton* index these directly, so an action can only be
	/// queried once it has an entry in each dictionary consulted.
	/// </summary>
	public Dictionary<InputType, KeyCode> JoystickInputs { get; set; }
	public Dictionary<InputType, KeyCode> KeyboardInputs { get; set; }
	/// <summary>
	/// Display labels for keyboard bindings, built by SetDefaultButtonsForKeyboard; these also
	/// cover movement, crouch and manabomb, which have no entry in KeyboardInputs.
	/// </summary>
	public Dictionary<InputType, string> KeyboardInputStr { get; set; }
	public KeyboardMovementType KeyboardMovementType { get; set; }

	/// <summary>
	/// Maps each custom setting to the suffix of its PlayerPrefs key; filled once by
	/// InitiateCustomPreferenceKeys with 16 entries.
	/// </summary>
	Dictionary<CustomPreferenceType, string> CustomPreferenceKeys { get; set; }

	/// <summary>
	/// The joystick name array seen last, compared with each new poll to detect a plug or unplug.
	/// </summary>
	string[] JoystickNames { get; set; }
	public bool JoystickConnected { get; set; }
	bool KeyboardConnected { get; set; }
	public GamePadType Gamepad { get; set; }
	bool IsActive { get; set; }
	/// <summary>
	/// Saved keyboard layout: 0 selects arrow-key movement, 1 selects WASD with mouse buttons.
	/// </summary>
	public int KeyboardLayout { get; set; }
	/// <summary>
	/// Gamepad layout: 0 and 1 are presets applied by SetDefaultButtonsForController, 2 or above
	/// loads the custom saved set.
	/// </summary>
	public int GamepadLayout { get; set; }

	Stage Stage { get; set; }

	/// <summary>
	/// Must run before the first Update that detects a pad, because JoystickInputs and
	/// CustomPreferenceKeys are created here and the gamepad loading writes into both.
	/// </summary>
	public void Initiate(Stage stage)
	{
		Stage = stage;

		KeyboardInputs = new Dictionary<InputType, KeyCode>();
		JoystickInputs = new Dictionary<InputType, KeyCode>();
		CustomPreferenceKeys = new Dictionary<CustomPreferenceType, string>();
		// The key suffixes have to exist before any custom gamepad preference is read or written.
		InitiateCustomPreferenceKeys();

		// KeyboardInputStr is created before GetPreferencesForKeyboard, which fills it with
		// labels.
		KeyboardInputStr = new Dictionary<InputType, string>();
		GetPreferencesForKeyboard();
	}

	void Update()
	{
		CheckInputType();
	}

	void CheckInputType()
	{
		CheckForNewGamePadDevice ();
	}

	void CheckForNewGamePadDevice()
	{
		// The name array is compared by reference, not by content, against the array stored from
		// the previous poll.
		string[] newJoystickNames = Input.GetJoystickNames();
		GamePadType newGamepad = GamePadType.None;
		// If this branch is skipped, newGamepad stays None, so the check below compares the
		// current pad against None.
		if (newJoystickNames.Length > 0 && newJoystickNames != JoystickNames) //GAMEPAD WAS PLUGGED OR UNPLUGGED
		{
			JoystickNames = newJoystickNames;

			//DETERMINE THE TYPE
			foreach(var joystickStr in JoystickNames)
			{
				GamePadType gamepadType = DetermineGamePadType(joystickStr);

				if(newGamepad != GamePadType.None)
				{
					if(gamepadType != GamePadType.None)
					{
						newGamepad = gamepadType;
					}
				}
				else{
					newGamepad = gamepadType;
				}
			}
		}

		// A change of type reloads that pad's bindings; JoystickConnected is set before loading
		// and cleared again below if the new type is None.
		if (Gamepad != newGamepad) {
			Gamepad = newGamepad;
			JoystickConnected = true;
			GetPreferencesForGamepad (Gamepad);
			print ("connected gamepad = " + Gamepad.ToString());
		}

		if (Gamepad == GamePadType.None) {
			JoystickConnected = false;
		}
	}

	/// <summary>
	/// Exact-match lookup of reported device names; null, empty or a single space means no device,
	/// and any other unmatched name is treated as an unknown pad.
	/// </summary>
	GamePadType DetermineGamePadType(string joystickStr)
	{
		switch (joystickStr)
		{
		//XBOX
		case "Controller (XBOX 360 For Windows)":
		case "XBOX 360 For Windows (Controller)":
		case "Microsoft Wireless 360 Controller":
		case "Controller (XBOX One For Windows)":
		case "Controller (Xbox One For Windows)":
		case "Microsoft X-Box 360 pad":
			return GamePadType.Xbox;

		//PS4
		case "Wireless Controller":
		case "PLAYSTATION(4) Controller":
			return GamePadType.PS4;

		case null:
		case "":
		case " ":
			return GamePadType.None;

		default:
			return GamePadType.Unknown;
		}
	}

	/// <summary>
	/// Reads the saved layout for this pad type; with no saved key it stores layout 0 (or 2 for an
	/// unknown pad) through SetLayoutPreferenceForGamepad, which also applies it.
	/// </summary>
	void GetPreferencesForGamepad(GamePadType type)
	{
		// Xbox reads "Xbox_padLayout", PS4 reads "PS4_padLayout", and every other type, Unknown
		// and None included, shares "Gamepad_padLayout".
		string key = GetPreferencesKeyForGamepad (type);

		if (PlayerPrefs.HasKey (key)) {
			GamepadLayout = PlayerPrefs.GetInt (key);

			// Unknown pads have no preset mapping that matches them, so only the custom layout is
			// allowed, whatever was saved.
			if (Gamepad == GamePadType.Unknown && GamepadLayout != 2) {
				GamepadLayout = 2; //AUTO SNAP TO CUSTOM IF IT IS AN UNKNOWN GAMEPAD
			}



			if (GamepadLayout < 2) {
				SetDefaultButtonsForController (GamepadLayout);
			} else {
				GetCustomPreferencesForGamepad ();
			}
		} else {
			SetLayoutPreferenceForGamepad (type, 0);
		}
	}

	/// <summary>
	/// Loads the custom set on top of layout 0 defaults, so any setting not yet saved keeps its
	/// default value.
	/// </summary>
	void GetCustomPreferencesForGamepad()
	{
		SetDefaultButtonsForController (0);

		// Keys take the form of the layout key plus "_" plus the suffix, e.g.
		// "Xbox_padLayout_Jump".
		string basePrefStr = GetPreferencesKeyForGamepad (Gamepad) + "_";

		bool customPreferencesAreMissingData = false;
		foreach (var entry in CustomPreferenceKeys) 
		{
			string prefStr = basePrefStr + entry.Value;

			if (PlayerPrefs.HasKey (prefStr)) {
				

				GetCustomKey (entry.Key, prefStr);
			} else {
				customPreferencesAreMissingData = true;
			}
		}

		// Saving writes all 16 keys, so the repeated call finds every key present and does not
		// recurse again; its fresh default pass is then overwritten by the saved values.
		if (customPreferencesAreMissingData) {
			//SAVE SAVE DEFAULTS
			SaveCustomPreferencesForGamepad();

			GetCustomPreferencesForGamepad();
		} else {
			// Only a complete load is copied into CurrentGameData, so the editing copy always
			// reflects a full custom set.
			SetCurrentGameDataToInputs ();
		}
	}

	void SaveCustomPreferencesForGamepad()
	{
		string basePrefStr = GetPreferencesKeyForGamepad (Gamepad) + "_";

		foreach (var entry in CustomPreferenceKeys) 
		{
			string prefStr = basePrefStr + entry.Value;

			SetCustomKey (entry.Key, prefStr);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Reads eight button entries from JoystickInputs; SetDefaultButtonsForController fills them
	/// for Xbox, PS4 and Unknown pads, and a Dictionary indexer throws if a key is absent.
	/// </summary>
	public void SetCurrentGameDataToInputs()
	{
		CurrentGameData.GamepadMovementX = JoystickXAxisStr;
		CurrentGameData.GamepadMovementY = JoystickYAxisStr;
		CurrentGameData.GamepadMovementXInverter = JoystickXInverter;
		CurrentGameData.GamepadMovementYInverter = JoystickYInverter;

		CurrentGameData.GamepadChangeWeaponX = JoystickChangeWeaponXAxisStr;
		CurrentGameData.GamepadChangeWeaponY = JoystickChangeWeaponYAxisStr;
		CurrentGameData.GamepadChangeWeaponXInverter = JoystickChangeWeaponXInverter;
		CurrentGameData.GamepadChangeWeaponYInverter = JoystickChangeWeaponYInverter;

		CurrentGameData.GamepadJump = JoystickInputs [InputType.P_JUMP];
		CurrentGameData.GamepadDodge = JoystickInputs [InputType.P_DODGE];
		CurrentGameData.GamepadAttack = JoystickInputs [InputType.P_ATTACK];
		CurrentGameData.GamepadBlock = JoystickInputs [InputType.P_BLOCK];
		CurrentGameData.GamepadManaball = JoystickInputs [InputType.P_MANABALL];
		CurrentGameData.GamepadMenuEnter = JoystickInputs [InputType.UI_ENTER];
		CurrentGameData.GamepadMenuBack = JoystickInputs [InputType.UI_BACK];
		CurrentGameData.GamepadMenuPause = JoystickInputs [InputType.UI_PAUSE];

		print ("Set Current Game Data Inputs to Inputs");
	}

	/// <summary>
	/// Applies one saved setting; for an unknown pad the movement axes and inverters also drive the
	/// menu axes, since no preset menu mapping suits it.
	/// </summary>
	void GetCustomKey(CustomPreferenceType customKey, string prefStr)
	{
		switch (customKey) 
		{
		case CustomPreferenceType.MOVE_X:
				JoystickXAxisStr = PlayerPrefs.GetString (prefStr);
				if(Gamepad == GamePadType.Unknown)
					JoystickMenuXAxisStr = PlayerPrefs.GetString (prefStr);
				break;
		case CustomPreferenceType.MOVE_Y:
				JoystickYAxisStr = PlayerPrefs.GetString (prefStr);
				if(Gamepad == GamePadType.Unknown)
					JoystickMenuYAxisStr = PlayerPrefs.GetString (prefStr);
				break;
		case CustomPreferenceType.MOVE_INVERT_X:
				JoystickXInverter = PlayerPrefs.GetInt (prefStr);
				if(Gamepad == GamePadType.Unknown)
					JoystickMenuXInverter = PlayerPrefs.GetInt (prefStr);
				break;
		case CustomPreferenceType.MOVE_INVERT_Y:
				JoystickYInverter = PlayerPrefs.GetInt (prefStr);
				if(Gamepad == GamePadType.Unknown)
					JoystickMenuYInverter = PlayerPrefs.GetInt (prefStr);
				break;
		case CustomPreferenceType.CHANGE_WEAPON_X:
				JoystickChangeWeaponXAxisStr = PlayerPrefs.GetString (prefStr);
				break;
		case CustomPreferenceType.CHANGE_WEAPON_Y:
				JoystickChangeWeaponYAxisStr = PlayerPrefs.GetString (prefStr);
				break;
		case CustomPreferenceType.CHANGE_WEAPON_INVERT_X:
				JoystickChangeWeaponXInverter = PlayerPrefs.GetInt (prefStr);
				break;
		case CustomPreferenceType.CHANGE_WEAPON_INVERT_Y:
				JoystickChangeWeaponYInverter = PlayerPrefs.GetInt (prefStr);
				break;
		case CustomPreferenceType.DODGE:
				JoystickInputs [InputType.P_DODGE] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		case CustomPreferenceType.JUMP:
				JoystickInputs [InputType.P_JUMP] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		case CustomPreferenceType.ATTACK:
				JoystickInputs [InputType.P_ATTACK] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		case CustomPreferenceType.MANABALL:
				JoystickInputs [InputType.P_MANABALL] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		case CustomPreferenceType.BLOCK:
				JoystickInputs [InputType.P_BLOCK] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		case CustomPreferenceType.ENTER:
				JoystickInputs [InputType.UI_ENTER] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				// Menu confirm is also pushed into CurrentGameData right away, before the full
				// copy done by SetCurrentGameDataToInputs.
				CurrentGameData.GamepadMenuEnter = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		case CustomPreferenceType.BACK:
				JoystickInputs [InputType.UI_BACK] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		case CustomPreferenceType.PAUSE:
				JoystickInputs [InputType.UI_PAUSE] = ConvertStrToKeyCode (PlayerPrefs.GetString (prefStr));
				break;
		}
	}

	/// <summary>
	/// Writes the live value of one setting under prefStr; axis names and inverters are stored as
	/// they are, buttons as KeyCode names that ConvertStrToKeyCode parses back.
	/// </summary>
	void SetCustomKey(CustomPreferenceType customKey, string prefStr)
	{
		switch (customKey) 
		{
		case CustomPreferenceType.MOVE_X:
			PlayerPrefs.SetString (prefStr, JoystickXAxisStr);
			break;
		case CustomPreferenceType.MOVE_Y:
			PlayerPrefs.SetString (prefStr, JoystickYAxisStr);
			break;
		case CustomPreferenceType.MOVE_INVERT_X:
			PlayerPrefs.SetInt (prefStr, JoystickXInverter);
			break;
		case CustomPreferenceType.MOVE_INVERT_Y:
			PlayerPrefs.SetInt (prefStr, JoystickYInverter);
			break;

		case CustomPreferenceType.CHANGE_WEAPON_X:
			PlayerPrefs.SetString (prefStr, JoystickChangeWeaponXAxisStr);
			break;
		case CustomPreferenceType.CHANGE_WEAPON_Y:
			PlayerPrefs.SetString (prefStr, JoystickChangeWeaponYAxisStr);
			break;
		case CustomPreferenceType.CHANGE_WEAPON_INVERT_X:
			PlayerPrefs.SetInt (prefStr, JoystickChangeWeaponXInverter);
			break;
		case CustomPreferenceType.CHANGE_WEAPON_INVERT_Y:
			PlayerPrefs.SetInt (prefStr, JoystickChangeWeaponYInverter);
			break;

		case CustomPreferenceType.DODGE:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.P_DODGE]));
			break;
		case CustomPreferenceType.JUMP:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.P_JUMP]));
			break;
		case CustomPreferenceType.ATTACK:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.P_ATTACK]));
			break;
		case CustomPreferenceType.MANABALL:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.P_MANABALL]));
			break;
		case CustomPreferenceType.BLOCK:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.P_BLOCK]));
			break;
		case CustomPreferenceType.ENTER:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.UI_ENTER]));
			break;
		case CustomPreferenceType.BACK:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.UI_BACK]));
			break;
		case CustomPreferenceType.PAUSE:
			PlayerPrefs.SetString (prefStr, ConvertKeyCodeToStr(JoystickInputs [InputType.UI_PAUSE]));
			break;
		}
	}

	/// <summary>
	/// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a KeyCode
	/// member, so stored button names must match KeyCode names exactly.
	/// </summary>
	KeyCode ConvertStrToKeyCode(string str)
	{
		return (KeyCode)Enum.Parse (typeof(KeyCode), str);
	}

	string ConvertKeyCodeToStr(KeyCode kc)
	{
		return kc.ToString ();
	}

	/// <summary>
	/// Copies the edited values from CurrentGameData into the live bindings, then saves them under
	/// the current pad's custom keys.
	/// </summary>
	public void ConfirmCustomGamepadChanges()
	{
		JoystickXAxisStr = CurrentGameData.GamepadMovementX;
		JoystickYAxisStr = CurrentGameData.GamepadMovementY;
		JoystickXInverter = CurrentGameData.GamepadMovementXInverter;
		JoystickYInverter = CurrentGameData.GamepadMovementYInverter;

		// Same rule as GetCustomKey: an unknown pad's menu follows the custom movement axes.
		if(Gamepad == GamePadType.Unknown)
		{
			JoystickMenuXAxisStr = CurrentGameData.GamepadMovementX;
			JoystickMenuYAxisStr = CurrentGameData.GamepadMovementY;
			JoystickMenuXInverter = CurrentGameData.GamepadMovementXInverter;
			JoystickMenuYInverter = CurrentGameData.GamepadMovementYInverter;
		}

		JoystickChangeWeaponXAxisStr = CurrentGameData.GamepadChangeWeaponX;
		JoystickChangeWeaponYAxisStr = CurrentGameData.GamepadChangeWeaponY;
		JoystickChangeWeaponXInverter = CurrentGameData.GamepadChangeWeaponXInverter;
		JoystickChangeWeaponYInverter = CurrentGameData.GamepadChangeWeaponYInverter;

		JoystickInputs [InputType.P_JUMP] = CurrentGameData.GamepadJump;
		JoystickInputs [InputType.P_DODGE] = CurrentGameData.GamepadDodge;
		JoystickInputs [InputType.P_ATTACK] = CurrentGameData.GamepadAttack;
		JoystickInputs [InputType.P_BLOCK] = CurrentGameData.GamepadBlock;
		JoystickInputs [InputType.P_MANABALL] = CurrentGameData.GamepadManaball;
		JoystickInputs [InputType.UI_ENTER] = CurrentGameData.GamepadMenuEnter;
		JoystickInputs [InputType.UI_BACK] = CurrentGameData.GamepadMenuBack;
		JoystickInputs [InputType.UI_PAUSE] = CurrentGameData.GamepadMenuPause;

		SaveCustomPreferencesForGamepad ();

		print ("Gamepad Custom Settings Saved");
	}

	/// <summary>
	/// Restores layout 0 defaults for the current pad type, refreshes the editing copy, then
	/// overwrites the saved custom set; GamepadLayout itself is left unchanged.
	/// </summary>
	public void ResetCustomGamepadToDefault()
	{
		SetDefaultButtonsForController (0);

		SetCurrentGameDataToInputs ();
		SaveCustomPreferencesForGamepad ();
	}

	/// <summary>
	/// Suffixes are combined with the pad's layout key, so each pad type keeps its own custom set;
	/// changing a suffix abandons values saved under the old name.
	/// </summary>
	void InitiateCustomPreferenceKeys()
	{
		CustomPreferenceKeys[CustomPreferenceType.MOVE_X] = "MovementX";
		CustomPreferenceKeys[CustomPreferenceType.MOVE_Y] = "MovementY";
		CustomPreferenceKeys[CustomPreferenceType.MOVE_INVERT_X] = "MovementXInverter";
		CustomPreferenceKeys[CustomPreferenceType.MOVE_INVERT_Y] = "MovementYInverter";

		CustomPreferenceKeys[CustomPreferenceType.CHANGE_WEAPON_X] = "ChangeWeaponX";
		CustomPreferenceKeys[CustomPreferenceType.CHANGE_WEAPON_Y] = "ChangeWeaponY";
		CustomPreferenceKeys[CustomPreferenceType.CHANGE_WEAPON_INVERT_X] = "ChangeWeaponXInverter";
		CustomPreferenceKeys[CustomPreferenceType.CHANGE_WEAPON_INVERT_Y] = "ChangeWeaponYInverter";

		CustomPreferenceKeys[CustomPreferenceType.JUMP] = "Jump";
		CustomPreferenceKeys[CustomPreferenceType.DODGE] = "Dodge";
		CustomPreferenceKeys[CustomPreferenceType.BLOCK] = "Block";
		CustomPreferenceKeys[CustomPreferenceType.ATTACK] = "Attack";
		CustomPreferenceKeys[CustomPreferenceType.MANABALL] = "Manaball";

		CustomPreferenceKeys[CustomPreferenceType.ENTER] = "MenuEnter";
		CustomPreferenceKeys[CustomPreferenceType.BACK] = "MenuBack";
		CustomPreferenceKeys[CustomPreferenceType.PAUSE] = "Pause";
	}

	public string GetPreferencesKeyForGamepad(GamePadType type)
	{
		// Used both as the layout key and as the prefix of every custom key for the pad.
		string key = "Gamepad";
		switch (type) {
		case GamePadType.Xbox: key = "Xbox";break;
		case GamePadType.PS4: key = "PS4";break;
		}
		key += "_padLayout";

		return key;
	}

	/// <summary>
	/// The layout is saved before it is applied, so the next GetPreferencesForGamepad for this pad
	/// type reads it back.
	/// </summary>
	public void SetLayoutPreferenceForGamepad(GamePadType type, int layout)
	{
		string key = GetPreferencesKeyForGamepad (type);

		// This checks the current Gamepad field, not the type argument, when forcing custom.
		if(Gamepad == GamePadType.Unknown)
		{
			layout = 2; //CAN ONLY HAPPEN ON CUSTOM
		}

		PlayerPrefs.SetInt (key, layout);
		PlayerPrefs.Save ();
		GamepadLayout = layout;

		if (GamepadLayout < 2) {
			SetDefaultButtonsForController (GamepadLayout);
		} else {
			GetCustomPreferencesForGamepad ();
		}
	}

	/// <summary>
	/// With no saved key, layout 0 is stored and applied through SetLayoutPreferenceForKeyboard.
	/// </summary>
	void GetPreferencesForKeyboard()
	{
		string key = "KeyboardLayout";

		if (PlayerPrefs.HasKey (key)) {
			KeyboardLayout = PlayerPrefs.GetInt (key);
			SetDefaultButtonsForKeyboard (KeyboardLayout);
		} else {
			//set default
			SetLayoutPreferenceForKeyboard (0);
		}
	}

	public void SetLayoutPreferenceForKeyboard(int layout)
	{
		string key = "KeyboardLayout";

		PlayerPrefs.SetInt (key, layout);
		PlayerPrefs.Save ();
		KeyboardLayout = layout;
		SetDefaultButtonsForKeyboard (KeyboardLayout);
	}

	/// <summary>
	/// Layout 0 binds arrows with letter keys, layout 1 binds WASD with mouse buttons; any other
	/// layout matches no case and leaves the earlier bindings and movement type in place.
	/// </summary>
	void SetDefaultButtonsForKeyboard(int layout)
	{
		// Enables keyboard reads in OnButton* and GetKeyboardAxis.
		KeyboardConnected = true;

		switch (layout) {
		case (0):
			{
				KeyboardMovementType = KeyboardMovementType.Arrows;

				//INPUT KEYS kEYCODE
				KeyboardInputs [InputType.P_JUMP] = KeyCode.UpArrow;
				KeyboardInputs [InputType.P_DODGE] = KeyCode.R;
				KeyboardInputs [InputType.P_ATTACK] = KeyCode.W;
				KeyboardInputs [InputType.P_BLOCK] = KeyCode.E;
				KeyboardInputs [InputType.P_DECAP] = KeyCode.E;
				KeyboardInputs [InputType.P_MANABALL] = KeyCode.Q;

				KeyboardInputs [InputType.P_WEAPON_STEELSWORD] = KeyCode.Alpha1;
				KeyboardInputs [InputType.P_WEAPON_FIRESWORD] = KeyCode.Alpha2;
				KeyboardInputs [InputType.P_WEAPON_ICEAXE] = KeyCode.Alpha3;

				KeyboardInputs [InputType.UI_ENTER] = KeyCode.Return;
				KeyboardInputs [InputType.UI_BACK] = KeyCode.Backspace;
				KeyboardInputs [InputType.UI_PAUSE] = KeyCode.Escape;

			break;
			}
		case (1):
			{
				KeyboardMovementType = KeyboardMovementType.WASD;

				//INPUT KEYS kEYCODE
				KeyboardInputs [InputType.P_JUMP] = KeyCode.Space;
				KeyboardInputs [InputType.P_DODGE] = KeyCode.LeftShift;
				KeyboardInputs [InputType.P_ATTACK] = KeyCode.Mouse0;
				KeyboardInputs [InputType.P_BLOCK] = KeyCode.Mouse1;
				KeyboardInputs [InputType.P_DECAP] = KeyCode.Mouse1;
				KeyboardInputs [InputType.P_MANABALL] = KeyCode.Q;

				KeyboardInputs [InputType.P_WEAPON_STEELSWORD] = KeyCode.Alpha1;
				KeyboardInputs [InputType.P_WEAPON_FIRESWORD] = KeyCode.Alpha2;
				KeyboardInputs [InputType.P_WEAPON_ICEAXE] = KeyCode.Alpha3;

				KeyboardInputs [InputType.UI_ENTER] = KeyCode.Return;
				KeyboardInputs [InputType.UI_BACK] = KeyCode.Backspace;
				KeyboardInputs [InputType.UI_PAUSE] = KeyCode.Escape;
			break;
			}
		}

		//MOVEMENT AXIS STR
		if (KeyboardMovementType == KeyboardMovementType.Arrows) {
			KeyboardXAxisStr = "Keyboard_X_1";
			KeyboardYAxisStr = "Keyboard_Y_1";

			KeyboardMenuXAxisStr = "Keyboard_X_2";
			KeyboardMenuYAxisStr = "Keyboard_Y_2";

			KeyboardInputStr [InputType.P_MOVEMENT] = "Arrow Keys";
			KeyboardInputStr [InputType.P_CROUCH] = Constants.Labels.GetKeyString (KeyCode.DownArrow);
		} else {
			KeyboardXAxisStr = "Keyboard_X_2";
			KeyboardYAxisStr = "Keyboard_Y_2";

			KeyboardMenuXAxisStr = "Keyboard_X_1";
			KeyboardMenuYAxisStr = "Keyboard_Y_1";

			KeyboardInputStr [InputType.P_MOVEMENT] = "W, A, S, D";
			KeyboardInputStr [InputType.P_CROUCH] = Constants.Labels.GetKeyString (KeyCode.S);
		}
			
		//CLEAN UP KEYSTR
		KeyboardInputStr[InputType.P_JUMP] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_JUMP]);
		KeyboardInputStr[InputType.P_ATTACK] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_ATTACK]);
		KeyboardInputStr[InputType.P_DECAP] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_DECAP]);
		KeyboardInputStr[InputType.P_BLOCK] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_BLOCK]);
		KeyboardInputStr[InputType.P_MANABALL] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_MANABALL]);
		KeyboardInputStr[InputType.P_DODGE] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_DODGE]);
		KeyboardInputStr[InputType.P_WEAPON_STEELSWORD] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_WEAPON_STEELSWORD]);
		KeyboardInputStr[InputType.P_WEAPON_FIRESWORD] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_WEAPON_FIRESWORD]);
		KeyboardInputStr[InputType.P_WEAPON_ICEAXE] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.P_WEAPON_ICEAXE]);
		KeyboardInputStr[InputType.UI_PAUSE] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.UI_PAUSE]);
		KeyboardInputStr[InputType.UI_ENTER] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.UI_ENTER]);
		KeyboardInputStr[InputType.UI_BACK] = Constants.Labels.GetKeyString(KeyboardInputs[InputType.UI_BACK]);

		//MANABOMB
		KeyboardInputStr[InputType.P_MANABOMB] = KeyboardInputStr[InputType.P_CROUCH] + " + " + KeyboardInputStr[InputType.P_MANABALL];

		// Decap is given the block key above only so its label shows that key; the binding itself
		// is then cleared to KeyCode.None.
		KeyboardInputs [InputType.P_DECAP] = KeyCode.None;
	}

	/// <summary>
	/// Resets inverters to 1 and clears actions with no pad button to KeyCode.None, which also
	/// gives those actions an entry for OnButton* lookups.
	/// </summary>
	void SetDefaultButtonsForController(int layout)
	{
		JoystickXInverter = 1;
		JoystickYInverter = 1;
		JoystickMenuXInverter = 1;
		JoystickMenuYInverter = 1;
		JoystickChangeWeaponXInverter = 1;
		JoystickChangeWeaponYInverter = 1;

		JoystickInputs [InputType.P_WEAPON_STEELSWORD] = KeyCode.None;
		JoystickInputs [InputType.P_WEAPON_FIRESWORD] = KeyCode.None;
		JoystickInputs [InputType.P_WEAPON_ICEAXE] = KeyCode.None;

		JoystickInputs [InputType.P_MOVEMENT] = KeyCode.None;
		JoystickInputs [InputType.P_MANABOMB] = KeyCode.None;
		JoystickInputs [InputType.P_CHANGE_WEAPON] = KeyCode.None;

		// Unknown pads use the Xbox mapping, and layout 2 uses layout 0 as its base; a None pad
		// matches no case, so axis names and buttons stay as they were.
		switch (Gamepad) {
		case(GamePadType.Xbox):
		case(GamePadType.Unknown):
		{
				switch(layout)
				{
				case (0):
				case (2):
				{
						JoystickMovementInputType = GamepadInputType.LEFT_STICK;
						JoystickChangeWeaponInputType = GamepadInputType.RIGHT_STICK;

						JoystickXAxisStr = "Axis X";
						JoystickYAxisStr = "Axis Y";
						// Stick Y is inverted: a raw reading of 0.8 becomes -0.8 in
						// GetJoystickAxis.
						JoystickYInverter = -1;

						JoystickMenuXAxisStr = "Axis 6";
						JoystickMenuYAxisStr = "Axis 7";
						JoystickChangeWeaponXAxisStr = "Axis 4";
						JoystickChangeWeaponYAxisStr = "Axis 5";
						JoystickChangeWeaponYInverter = -1;

						JoystickInputs[InputType.P_JUMP] = KeyCode.JoystickButton0;
						JoystickInputs[InputType.P_DODGE] = KeyCode.JoystickButton4;
						JoystickInputs[InputType.P_ATTACK] = KeyCode.JoystickButton2;
						JoystickInputs[InputType.P_BLOCK] = KeyCode.JoystickButton3;
						JoystickInputs[InputType.P_MANABALL] = KeyCode.JoystickButton5;

						JoystickInputs[InputType.UI_ENTER] = KeyCode.JoystickButton0;
						JoystickInputs[InputType.UI_BACK] = KeyCode.JoystickButton1;
						JoystickInputs[InputType.UI_PAUSE] = KeyCode.JoystickButton7;
						break;
					}
				case (1):
					{
						// Layout 1 swaps roles: the d-pad axes move the player and the left stick
						// drives menus.
						JoystickMovementInputType = GamepadInputType.D_PAD;
						JoystickChangeWeaponInputType = GamepadInputType.RIGHT_STICK;

						JoystickXAxisStr = "Axis 6";
						JoystickYAxisStr = "Axis 7";

						//MENU USES JOYSTICK IF AVAIL OTHERWISE MENU USES DPAD
						JoystickMenuXAxisStr = "Axis X";
						JoystickMenuYAxisStr = "Axis Y";
						JoystickMenuYInverter = -1;

						JoystickChangeWeaponXAxisStr = "Axis 4";
						JoystickChangeWeaponYAxisStr = "Axis 5";
						JoystickChangeWeaponYInverter = -1;

						JoystickInputs[InputType.P_JUMP] = KeyCode.JoystickButton0;
						JoystickInputs[InputType.P_DODGE] = KeyCode.JoystickButton4;
						JoystickInputs[InputType.P_ATTACK] = KeyCode.JoystickButton2;
						JoystickInputs[InputType.P_BLOCK] = KeyCode.JoystickButton3;
						JoystickInputs[InputType.P_MANABALL] = KeyCode.JoystickButton5;

						JoystickInputs[InputType.UI_ENTER] = KeyCode.JoystickButton0;
						JoystickInputs[InputType.UI_BACK] = KeyCode.JoystickButton1;
						JoystickInputs[InputType.UI_PAUSE] = KeyCode.JoystickButton7;
						break;
					}
				}
				break;
			}
		case (GamePadType.PS4):
			{
				switch (layout) {
				case (0):
				case (2):
					{
						JoystickMovementInputType = GamepadInputType.LEFT_STICK;
						JoystickChangeWeaponInputType = GamepadInputType.D_PAD;

						JoystickXAxisStr = "Axis X";
						JoystickYAxisStr = "Axis Y";

						JoystickYInverter = -1;

						// In this PS4 preset the menu and weapon change read the same d-pad axes.
						JoystickMenuXAxisStr = "Axis 7";
						JoystickMenuYAxisStr = "Axis 8";
						JoystickChangeWeaponXAxisStr = "Axis 7";
						JoystickChangeWeaponYAxisStr = "Axis 8";

						JoystickInputs[InputType.P_BLOCK] = KeyCode.JoystickButton3;
						JoystickInputs[InputType.P_JUMP] = KeyCode.JoystickButton1;
						JoystickInputs[InputType.P_DODGE] = KeyCode.JoystickButton4;
						JoystickInputs[InputType.P_ATTACK] = KeyCode.JoystickButton0;
						JoystickInputs[InputType.P_MANABALL] = KeyCode.JoystickButton5;
						JoystickInputs[InputType.UI_ENTER] = KeyCode.JoystickButton1;
						JoystickInputs[InputType.UI_BACK] = KeyCode.JoystickButton2;
						JoystickInputs[InputType.UI_PAUSE] = KeyCode.JoystickButton9;

						break;

					}
				case (1):
					{
						JoystickMovementInputType = GamepadInputType.D_PAD;
						JoystickChangeWeaponInputType = GamepadInputType.RIGHT_STICK;

						JoystickXAxisStr = "Axis 7";
						JoystickYAxisStr = "Axis 8";

						//MENU USES JOYSTICK IF AVAIL OTHERWISE MENU USES DPAD
						JoystickMenuXAxisStr = "Axis X";
						JoystickMenuYAxisStr = "Axis Y";
						JoystickMenuYInverter = -1;

						JoystickChangeWeaponXAxisStr = "Axis 3";
						JoystickChangeWeaponYAxisStr = "Axis 6";
						JoystickChangeWeaponYInverter = -1;

						JoystickInputs[InputType.P_BLOCK] = KeyCode.JoystickButton3;
						JoystickInputs[InputType.P_JUMP] = KeyCode.JoystickButton1;
						JoystickInputs[InputType.P_DODGE] = KeyCode.JoystickButton4;
						JoystickInputs[InputType.P_ATTACK] = KeyCode.JoystickButton0;
						JoystickInputs[InputType.P_MANABALL] = KeyCode.JoystickButton5;

						JoystickInputs[InputType.UI_ENTER] = KeyCode.JoystickButton1;
						JoystickInputs[InputType.UI_BACK] = KeyCode.JoystickButton2;
						JoystickInputs[InputType.UI_PAUSE] = KeyCode.JoystickButton9;

						break;
					}
				}
				break;
			}
		}

		// Decap has no pad binding in any layout.
		JoystickInputs [InputType.P_DECAP] = KeyCode.None;
	}

	/// <summary>
	/// Keyboard and pad are ORed: a press on either device counts. buttonType needs an entry in
	/// each dictionary read, which the keyboard dictionary lacks for movement, crouch, manabomb and
	/// weapon change.
	/// </summary>
	public bool OnButtonDown(InputType buttonType)
	{
		bool isDown = false;

		if (KeyboardConnected)
		{
			if(Input.GetKeyDown(KeyboardInputs[buttonType])) {
				isDown = true;
			}			
		}

		if (JoystickConnected)
		{
			if(Input.GetKeyDown(JoystickInputs[buttonType])) {
				isDown = true;
			}
		}

		return isDown;
	}

	/// <summary>
	/// Same device merge as OnButtonDown, using key release this frame.
	/// </summary>
	public bool OnButtonRelease(InputType buttonType)
	{
		bool isReleased = false;

		if (KeyboardConnected)
		{
			if(Input.GetKeyUp(KeyboardInputs[buttonType])) {
				isReleased = true;
			}			
		}

		if (JoystickConnected)
		{
			if(Input.GetKeyUp(JoystickInputs[buttonType])) {
				isReleased = true;
			}
		}

		return isReleased;
	}

	/// <summary>
	/// Same device merge as OnButtonDown, true on every frame the key stays down.
	/// </summary>
	public bool OnButtonHeld(InputType buttonType)
	{
		bool isHeld = false;

		if (KeyboardConnected)
		{
			if(Input.GetKey(KeyboardInputs[buttonType])) {
				isHeld = true;
			}			
		}

		if (JoystickConnected)
		{
			if(Input.GetKey(JoystickInputs[buttonType])) {
				isHeld = true;
			}
		}

		return isHeld;
	}

	/// <summary>
	/// MOVE and MENU have keyboard and pad axes; DPAD exists only on the pad, so its keyboard
	/// reading is 0.
	/// </summary>
	public enum AxisType
	{
		MOVE_X, MOVE_Y, MENU_X, MENU_Y, DPAD_X, DPAD_Y
	}

	public float GetAxis(AxisType axisType)
	{
		return GetAxisPrivate (axisType, false);
	}

	public float GetAxisRaw(AxisType axisType)
	{
		return GetAxisPrivate (axisType, true);
	}

    public float GetMergedAxis(AxisType type1, AxisType type2)
    {
        return GetMergedAxisPrivate(type1, type2, false);
    }

    public float GetMergedAxisRaw(AxisType type1, AxisType type2)
    {
        return GetMergedAxisPrivate(type1, type2, true);
    }



    /// <summary>
    /// The reading with the larger magnitude wins and a tie goes to type2: -0.3 and 0.5 give 0.5,
    /// while 0.5 and -0.5 give -0.5.
    /// </summary>
    float GetMergedAxisPrivate(AxisType type1, AxisType type2, bool axisIsRaw)
    {
        float resultAxis = 0;

        float resultAxis1 = GetAxisPrivate(type1, axisIsRaw);
        float resultAxis2 = GetAxisPrivate(type2, axisIsRaw);

        float result1Mag = Mathf.Abs(resultAxis1);
        float result2Mag = Mathf.Abs(resultAxis2);

        if (result1Mag > result2Mag)
        {
            resultAxis = resultAxis1;
        }
        else
        {
            resultAxis = resultAxis2;
        }

        return resultAxis;
    }

    /// <summary>
    /// Keyboard wins only with a strictly larger magnitude: keyboard 1 against pad -0.4 gives 1; on
    /// a tie, including both 0, the pad value is returned.
    /// </summary>
    float GetAxisPrivate(AxisType axisType, bool axisIsRaw)
	{
		float resultAxis = 0;

		float resultAxisK = GetKeyboardAxis (axisType, axisIsRaw);
		float resultAxisP = GetJoystickAxis (axisType, axisIsRaw);

		float resultAxisKMag = Mathf.Abs (resultAxisK);
		float resultAxisPMag = Mathf.Abs (resultAxisP);

		if (resultAxisKMag > resultAxisPMag) {
			resultAxis = resultAxisK;		
		} else {
			resultAxis = resultAxisP;
		}

		return resultAxis;
	}

	/// <summary>
	/// Returns 0 when the keyboard is off or the axis has no keyboard name, as with the DPAD axes.
	/// </summary>
	float GetKeyboardAxis(AxisType axisType, bool axisIsRaw)
	{
		float resultAxis = 0;

		if (KeyboardConnected) {
			
			if (GetAxisStr (axisType, GameInputDevice.KEYBOARD) != null) {
				if (!axisIsRaw) {
					resultAxis = Input.GetAxis (GetAxisStr (axisType, GameInputDevice.KEYBOARD));
				} else {
					resultAxis = Input.GetAxisRaw (GetAxisStr (axisType, GameInputDevice.KEYBOARD));
				}
			}
		}

		return resultAxis;
	}

	/// <summary>
	/// Inversion is applied after reading; with no pad connected the value is 0 and stays 0
	/// whatever the inverter.
	/// </summary>
	float GetJoystickAxis(AxisType axisType, bool axisIsRaw)
	{
		float resultAxis = 0;

		if (JoystickConnected) {
			if (!axisIsRaw) {
				resultAxis = Input.GetAxis (GetAxisStr (axisType, GameInputDevice.PAD));
			} else {
				resultAxis = Input.GetAxisRaw (GetAxisStr (axisType, GameInputDevice.PAD));
			}
		}

		resultAxis *= GetAxisInversion (axisType); 

		return resultAxis;
	}

	enum GameInputDevice
	{
		PAD, KEYBOARD
	}

	/// <summary>
	/// Returns null for the DPAD axes on the keyboard; GetKeyboardAxis treats that as no reading.
	/// </summary>
	string GetAxisStr(AxisType axisType, GameInputDevice deviceType)
	{
		switch (deviceType) 
		{
		case (GameInputDevice.PAD):
			{
				switch (axisType) {
				case AxisType.MOVE_X:
					return JoystickXAxisStr;
				case AxisType.MOVE_Y:
					return JoystickYAxisStr;
				case AxisType.MENU_X:
					return JoystickMenuXAxisStr;
				case AxisType.MENU_Y:
					return JoystickMenuYAxisStr;
				case AxisType.DPAD_X:
					return JoystickChangeWeaponXAxisStr;
				case AxisType.DPAD_Y:
					return JoystickChangeWeaponYAxisStr;
				}
				break;
			}
		case (GameInputDevice.KEYBOARD):
			{
				switch (axisType) {
				case AxisType.MOVE_X:
					return KeyboardXAxisStr;
				case AxisType.MOVE_Y:
					return KeyboardYAxisStr;
				case AxisType.MENU_X:
					return KeyboardMenuXAxisStr;
				case AxisType.MENU_Y:
					return KeyboardMenuYAxisStr;
				}
				break;
			}
		}

		return null;
	}

	/// <summary>
	/// Only the pad path applies these multipliers; keyboard axes are never inverted here.
	/// </summary>
	int GetAxisInversion(AxisType axisType)
	{
		switch (axisType) {
		case AxisType.MOVE_X:
				return JoystickXInverter;
		case AxisType.MOVE_Y:
				return JoystickYInverter;
		case AxisType.MENU_X:
				return JoystickMenuXInverter;
		case AxisType.MENU_Y:
				return JoystickMenuYInverter;
		case AxisType.DPAD_X:
				return JoystickChangeWeaponXInverter;
		case AxisType.DPAD_Y:
				return JoystickChangeWeaponYInverter;
		default:
				return 1;
		}
	}

	/// <summary>
	/// Display names for actions; "Change\nWeapon" breaks over two lines, and any type not listed
	/// returns null.
	/// </summary>
	public string GetActionTypeStr(InputType inputType)
	{
		switch (inputType) 
		{
		case InputType.P_MOVEMENT:
				return "Move";
		case InputType.P_CHANGE_WEAPON:
				return "Change\nWeapon";
		case InputType.P_JUMP:
				return "Jump";
		case InputType.P_ATTACK:
				return "Attack";
		case InputType.P_DECAP:
				return "Brutal Attack";
		case InputType.P_DODGE:
				return "Dodge";
		case InputType.P_BLOCK:
				return "Block";
		case InputType.P_MANABALL:
				return "Mana Spirit";
		case InputType.P_MANABOMB:
				return "Mana Blast";
		case InputType.P_WEAPON_STEELSWORD:
				return "Steel Sword";
		case InputType.P_WEAPON_FIRESWORD:
				return "Fire Sword";
		case InputType.P_WEAPON_ICEAXE:
				return "Ice Axe";
		case InputType.UI_PAUSE:
				return "Pause";
		case InputType.UI_ENTER:
				return "Menu Confirm";
		case InputType.UI_BACK:
				return "Menu Back";
		case InputType.P_MOVE_UP:
				return "Move Up";
		case InputType.P_MOVE_DOWN:
				return "Move Down";
		case InputType.P_MOVE_LEFT:
				return "Move Left";
		case InputType.P_MOVE_RIGHT:
				return "Move Right";
		}

		return null;
	}
}
