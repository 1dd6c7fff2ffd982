// Stand-in for Unity's engine (UnityEngine): keyboard, mouse and gamepad input.
// Nothing is read from a device: the start holds and releases keys (Input.SetKey) and sets axes
// (Input.SetAxis); the frame loop calls Input.EngineBeginFrame at the start of each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Key and button names. None is 0; the other values need not match Unity's.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace, Tab, Return, Escape, Space, Delete,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0, Mouse1, Mouse2,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
		JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
		Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14,
		Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static string[] s_Joysticks = new string[0];

		static Input()
		{
			Engine.ResetHooks += () => { ReleaseAll(); s_HeldLastFrame.Clear(); s_Down.Clear(); s_Up.Clear(); s_Joysticks = new string[0]; };
		}

		// ---- driven by the start ----

		/// <summary>Holds (true) or releases (false) a key; GetKeyDown/GetKeyUp see it from the next frame.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) s_Held.Add(key);
			else s_Held.Remove(key);
		}

		/// <summary>Sets an axis to a value; it reads so until ReleaseAll, over what the keys would give.</summary>
		public static void SetAxis(string name, float value) { s_Axes[name] = value; }

		/// <summary>Plugs in gamepads by name (none: unplugs them all); GetJoystickNames lists them.</summary>
		public static void SetJoystickNames(params string[] names) { s_Joysticks = names; }

		public static void ReleaseAll()
		{
			s_Held.Clear();
			s_Axes.Clear();
		}

		/// <summary>Called by the frame loop at the start of each frame: the keys that went down or up since last frame.</summary>
		internal static void EngineBeginFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyCode k in s_Held) if (!s_HeldLastFrame.Contains(k)) s_Down.Add(k);
			foreach (KeyCode k in s_HeldLastFrame) if (!s_Held.Contains(k)) s_Up.Add(k);
			s_HeldLastFrame.Clear();
			s_HeldLastFrame.UnionWith(s_Held);
		}

		// ---- what the scripts call ----

		public static bool GetKey(KeyCode key) { return In(s_HeldLastFrame, key); }
		public static bool GetKeyDown(KeyCode key) { return In(s_Down, key); }
		public static bool GetKeyUp(KeyCode key) { return In(s_Up, key); }

		/// <summary>True in the frame that any key or button went down.</summary>
		public static bool anyKeyDown { get { return s_Down.Count > 0; } }

		/// <summary>No mouse here: it stays at the screen's corner.</summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		/// <summary>The gamepads plugged in by the start (none unless it set them); a new array each call, as in Unity.</summary>
		public static string[] GetJoystickNames() { return (string[])s_Joysticks.Clone(); }

		/// <summary>The same as GetAxisRaw: there is no smoothing here.</summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		/// <summary>Keyboard_X_1/Keyboard_Y_1 from the arrow keys, Keyboard_X_2/Keyboard_Y_2 from A/D and S/W;
		/// gamepad axes ("Axis X", "Axis 3", ...) and unknown names read 0; SetAxis overrides any of them.</summary>
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == null) return 0f;
			float v;
			if (s_Axes.TryGetValue(axisName, out v)) return v;
			switch (axisName)
			{
				case "Keyboard_X_1": return Pair(KeyCode.LeftArrow, KeyCode.RightArrow);
				case "Keyboard_Y_1": return Pair(KeyCode.DownArrow, KeyCode.UpArrow);
				case "Keyboard_X_2": return Pair(KeyCode.A, KeyCode.D);
				case "Keyboard_Y_2": return Pair(KeyCode.S, KeyCode.W);
				default: return 0f;
			}
		}

		static float Pair(KeyCode negative, KeyCode positive)
		{
			return (GetKey(positive) ? 1f : 0f) - (GetKey(negative) ? 1f : 0f);
		}

		/// <summary>A press on pad 1 is both JoystickButtonN (any pad) and Joystick1ButtonN: either name answers for the other.</summary>
		static bool In(HashSet<KeyCode> set, KeyCode key)
		{
			if (set.Contains(key)) return true;
			if (key >= KeyCode.JoystickButton0 && key <= KeyCode.JoystickButton19)
				return set.Contains(KeyCode.Joystick1Button0 + (key - KeyCode.JoystickButton0));
			if (key >= KeyCode.Joystick1Button0 && key <= KeyCode.Joystick1Button19)
				return set.Contains(KeyCode.JoystickButton0 + (key - KeyCode.Joystick1Button0));
			return false;
		}
	}
}
