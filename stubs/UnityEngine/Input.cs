// Stand-in for the Unity engine (Input, Touch, KeyCode, TouchScreenKeyboard): state set by the host or a test for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds input as two snapshots. The setters fill a pending state, and BeginFrame makes it
	/// current, mapping the first touch to mouse button 0 and the mouse position. EndFrame clears
	/// it, so each value lasts one frame.
	/// </summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public float pressure { get; set; }
		public float maximumPossiblePressure { get; set; }
		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this()
		{
			this.fingerId = fingerId; this.position = position; rawPosition = position; this.phase = phase; tapCount = 1; pressure = 1f; maximumPossiblePressure = 1f;
		}
	}

	public sealed class Input
	{
		sealed class State
		{
			public Touch[] touches = new Touch[0];
			public readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
			public readonly bool[] mouseDown = new bool[7], mouseHeld = new bool[7], mouseUp = new bool[7];
			public bool touchesSet;
		}

		static State s_Pending = new State();
		static State s_Current = new State();
		static Vector3 s_MousePosition, s_PrevMousePosition;

		public static bool multiTouchEnabled { get; set; } = true;
		public static bool simulateMouseWithTouches { get; set; } = true;
		/// <summary>
		/// These values are fixed here: touch is always reported as supported and a mouse is never
		/// present, whereas Unity reports what the device has.
		/// </summary>
		public static bool touchSupported { get { return true; } }
		public static bool mousePresent { get { return false; } }

		public static Touch[] touches { get { return (Touch[])s_Current.touches.Clone(); } }
		public static int touchCount { get { return s_Current.touches.Length; } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Current.touches.Length) throw new ArgumentException("Index out of bounds.");
			return s_Current.touches[index];
		}
		public static Vector3 mousePosition { get { return s_MousePosition; } }

		public static bool GetMouseButton(int button) { return button >= 0 && button < 7 && s_Current.mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 7 && s_Current.mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 7 && s_Current.mouseUp[button]; }
		public static bool GetKeyDown(KeyCode key) { return s_Current.keysDown.Contains(key); }
		/// <summary>
		/// Any other axis name gives 0 here, whereas Unity throws an ArgumentException for an axis
		/// that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X") return (s_MousePosition.x - s_PrevMousePosition.x) * 0.1f;
			if (axisName == "Mouse Y") return (s_MousePosition.y - s_PrevMousePosition.y) * 0.1f;
			return 0f;
		}

		// ---- setters for the host and tests: they take effect on the next frame
		public static void SetTouches(params Touch[] touches) { s_Pending.touches = touches ?? new Touch[0]; s_Pending.touchesSet = true; }
		public static void SetKeyDown(KeyCode key) { s_Pending.keysDown.Add(key); }

		internal static void BeginFrame()
		{
			s_Current = s_Pending;
			s_Pending = new State();
			s_PrevMousePosition = s_MousePosition;
			if (simulateMouseWithTouches && s_Current.touches.Length > 0)
			{
				Touch t = s_Current.touches[0];
				s_MousePosition = new Vector3(t.position.x, t.position.y, 0f);
				switch (t.phase)
				{
					case TouchPhase.Began: s_Current.mouseDown[0] = true; s_Current.mouseHeld[0] = true; break;
					case TouchPhase.Moved:
					case TouchPhase.Stationary: s_Current.mouseHeld[0] = true; break;
					default: s_Current.mouseUp[0] = true; break;
				}
			}
		}
		internal static void EndFrame()
		{
			s_Current = new State();
		}
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
		static TouchScreenKeyboard s_Last;
		public static TouchScreenKeyboard Last { get { return s_Last; } }

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public TouchScreenKeyboardType type { get; private set; }

		TouchScreenKeyboard(string text, TouchScreenKeyboardType type) { this.text = text ?? ""; this.type = type; active = true; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) { return Open(text, keyboardType, autocorrection, multiline, secure, alert, ""); }
		/// <summary>
		/// Only the text and the keyboard type are recorded, and no keyboard is shown; the other
		/// arguments are ignored, unlike Unity, which opens the device keyboard with them.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			s_Last = new TouchScreenKeyboard(text, keyboardType);
			return s_Last;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43,
		Comma = 44, Minus = 45, Period = 46, Slash = 47, Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112,
		Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
		Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
	}
}
