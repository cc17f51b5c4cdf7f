// Stand-in for Unity's engine (UnityEngine.Input, Touch, TouchPhase, KeyCode): the host sets the input
// of the next step (Host.SetMouse, PressKey, Scroll, SetTouches).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		internal static Vector3 nextMouse;
		internal static bool nextButton;
		internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		internal static float nextScroll;
		internal static Touch[] nextTouches = new Touch[0];

		static bool button, buttonDown, buttonUp;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static float scroll;
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }

		internal static void BeginStep()
		{
			mousePosition = nextMouse;
			buttonDown = nextButton && !button;
			buttonUp = !nextButton && button;
			button = nextButton;
			keysDown.UnionWith(nextKeys);
			nextKeys.Clear();
			scroll = nextScroll;
			nextScroll = 0f;
			touches = nextTouches;
			nextTouches = new Touch[0];
		}

		internal static void EndStep()
		{
			buttonDown = buttonUp = false;
			keysDown.Clear();
			scroll = 0f;
			touches = new Touch[0];
		}

		internal static void Reset()
		{
			EndStep();
			nextMouse = mousePosition = Vector3.zero;
			nextButton = button = false;
			nextKeys.Clear();
			nextScroll = 0f;
			nextTouches = new Touch[0];
		}

		// Only button 0 exists.
		public static bool GetMouseButton(int button)
		{
			return button == 0 && Input.button;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && buttonUp;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static float GetAxis(string axisName)
		{
			return axisName == "Mouse ScrollWheel" ? scroll : 0f;
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}
}
