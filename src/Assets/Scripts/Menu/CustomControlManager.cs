/*
 * Waits for the next strong gamepad axis push or button press and passes it to MenuGamepad.
 * Initiate must run first, since the axis wait reads InputManager and both waits report to
 * MenuGamepad. Each wait is a coroutine started by its string name so CancelInputWait can stop it
 * by that same name. A finished wait reports once and ends.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CustomControlManager : MonoBehaviour
{
	const string ROUTINE_WAIT_FOR_GAMEPAD_AXIS_INPUT = "RoutineWaitForGamepadAxisInput";
	const string ROUTINE_WAIT_FOR_GAMEPAD_BUTTON_INPUT = "RoutineWaitForGamepadButtonInput";

	MenuGamepad MenuGamepad { get; set; }
	InputManager InputManager { get; set; }

	public void Initiate(MenuGamepad menuGamepad, InputManager inputManager)
	{
		MenuGamepad = menuGamepad;
		InputManager = inputManager;
	}

	/// <summary>
	/// Stopping by name works only because both waits were started with the string overload of
	/// StartCoroutine.
	/// </summary>
	public void CancelInputWait()
	{
		StopCoroutine(ROUTINE_WAIT_FOR_GAMEPAD_AXIS_INPUT);
		StopCoroutine(ROUTINE_WAIT_FOR_GAMEPAD_BUTTON_INPUT);
	}

	//Analog Input
	public void StartWaitForGamepadAxisInput()
	{
		StartCoroutine(ROUTINE_WAIT_FOR_GAMEPAD_AXIS_INPUT);
	}

	IEnumerator RoutineWaitForGamepadAxisInput ()
	{
		bool inputReceived = false;

		List<string> axisToTest = new List<string>();
		axisToTest.Add("Axis X");
		axisToTest.Add("Axis Y");
		axisToTest.Add("Axis 3");
		axisToTest.Add("Axis 4");
		axisToTest.Add("Axis 5");
		axisToTest.Add("Axis 6");
		axisToTest.Add("Axis 7");
		axisToTest.Add("Axis 8");
		axisToTest.Add("Axis 9");
		axisToTest.Add("Axis 10");

		// Pad types not listed here test all ten axes.
		switch (InputManager.Gamepad)
		{
			case GamePadType.Xbox:
				axisToTest.Remove("Axis 9");
				axisToTest.Remove("Axis 10");
				axisToTest.Remove("Axis 3");
				break;
			case GamePadType.PS4:
				axisToTest.Remove("Axis 4");
				axisToTest.Remove("Axis 5");
				break;
		}

		string axisStr = null;
		float axisFloat = 0.0f;

		while (!inputReceived)
		{
			// Every axis is checked each frame, so if several exceed 0.75 in one frame the last in
			// list order wins; the signed value is kept so direction is reported too.
			for (int n = 0; n < axisToTest.Count; ++n)
			{
				float axisInput = Input.GetAxis(axisToTest[n]);
				float axisInputAbs = Mathf.Abs(axisInput);
				if (axisInputAbs > 0.75f)
				{
					axisStr = axisToTest[n];
					axisFloat = axisInput;
					inputReceived = true;
				}
			}
			yield return null;
		}

		AxisReceived(axisStr, axisFloat);
	}

	public void AxisReceived(string axisStr, float axisFloat)
	{
		MenuGamepad.AxisReceived(axisStr, axisFloat);
	}

	//Button Input
	public void StartWaitForGamepadButtonInput()
	{
		StartCoroutine(ROUTINE_WAIT_FOR_GAMEPAD_BUTTON_INPUT);
	}

	IEnumerator RoutineWaitForGamepadButtonInput()
	{
		bool inputReceived = false;

		KeyCode[] buttonToTest = new KeyCode[20] { 
			KeyCode.Joystick1Button0, 
			KeyCode.Joystick1Button1,
			KeyCode.Joystick1Button2,
			KeyCode.Joystick1Button3,
			KeyCode.Joystick1Button4,
			KeyCode.Joystick1Button5,
			KeyCode.Joystick1Button6,
			KeyCode.Joystick1Button7,
			KeyCode.Joystick1Button8,
			KeyCode.Joystick1Button9,
			KeyCode.Joystick1Button10, 
			KeyCode.Joystick1Button11,
			KeyCode.Joystick1Button12,
			KeyCode.Joystick1Button13,
			KeyCode.Joystick1Button14,
			KeyCode.Joystick1Button15,
			KeyCode.Joystick1Button16,
			KeyCode.Joystick1Button17,
			KeyCode.Joystick1Button18,
			KeyCode.Joystick1Button19,
		};

		// The loop cannot exit until a button is assigned, so this starting zero is never
		// reported.
		KeyCode buttonKC = 0;

		while (!inputReceived)
		{
			// Only joystick 1 buttons 0 to 19 are polled; if several go down in one frame, the
			// highest numbered wins.
			for (int n = 0; n < buttonToTest.Length; ++n)
			{
				if (Input.GetKeyDown(buttonToTest[n]))
				{
					buttonKC = buttonToTest[n];
					inputReceived = true;
				}
			}
			yield return null;
		}

		ButtonReceived(buttonKC);
	}

	void ButtonReceived(KeyCode buttonKeyCode)
	{
		MenuGamepad.ButtonReceived(buttonKeyCode);
	}
}
