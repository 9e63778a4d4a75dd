// Stands in for UnityEngine.Input: mouse, keys and typed text fed by Host, with down/up edges computed per frame; no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> sLiveKeys = new HashSet<KeyCode>();
		internal static bool[] sLiveMouse = new bool[3];
		internal static Vector3 sMousePosition;
		internal static string sLiveString = string.Empty;
		static HashSet<KeyCode> sKeys = new HashSet<KeyCode>(), sPrevKeys = new HashSet<KeyCode>();
		static bool[] sMouse = new bool[3], sPrevMouse = new bool[3];
		static string sInputString = string.Empty;

		internal static void Reset()
		{
			sLiveKeys.Clear(); sKeys.Clear(); sPrevKeys.Clear();
			sLiveMouse = new bool[3]; sMouse = new bool[3]; sPrevMouse = new bool[3];
			sMousePosition = Vector3.zero; sLiveString = sInputString = string.Empty;
		}

		internal static void BeginFrame()
		{
			sPrevKeys = sKeys;
			sKeys = new HashSet<KeyCode>(sLiveKeys);
			sPrevMouse = sMouse;
			sMouse = (bool[])sLiveMouse.Clone();
			sInputString = sLiveString;
			sLiveString = string.Empty;
		}

		public static Vector3 mousePosition { get { return sMousePosition; } }
		public static bool GetMouseButton(int button) { return sMouse[button]; }
		public static bool GetMouseButtonDown(int button) { return sMouse[button] && !sPrevMouse[button]; }
		public static bool GetMouseButtonUp(int button) { return !sMouse[button] && sPrevMouse[button]; }
		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sKeys.Contains(key) && !sPrevKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !sKeys.Contains(key) && sPrevKeys.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		public static string inputString { get { return sInputString; } }
		public static bool anyKey { get { return sKeys.Count > 0 || Array.IndexOf(sMouse, true) >= 0; } }
		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in sKeys) if (!sPrevKeys.Contains(k)) return true;
				for (int i = 0; i < 3; i++) if (GetMouseButtonDown(i)) return true;
				return false;
			}
		}
		/// <summary>
		/// Every axis reads 0 here and every button reads false, with no name checked; Unity reads
		/// them from the input settings and throws an ArgumentException for a name that is not set
		/// up.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new IndexOutOfRangeException(); }
		public static bool multiTouchEnabled { get; set; }
		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }

		// Unity's key names: "a", "1", "up", "[1]", "left shift", "right ctrl", "return", "enter", "f1"...
		internal static KeyCode KeyFromName(string name)
		{
			string n = name.ToLowerInvariant().Trim();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.KeypadEnter;
			}
			KeyCode k;
			// Any other name must spell a KeyCode member once spaces are removed and "ctrl"
			// becomes "control". So punctuation given as its character ("-", "=") and keypad signs
			// ("[+]", "[.]") throw here, though Unity accepts those names. A number string such as
			// "13" parses as that enum value instead of failing.
			if (Enum.TryParse(n.Replace(" ", "").Replace("ctrl", "control"), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, RightApple = 309, RightCommand = 309, LeftApple = 310, LeftCommand = 310, LeftWindows = 311, RightWindows = 312,
		AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
