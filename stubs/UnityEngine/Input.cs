// Stand-in for Unity's engine (UnityEngine.Input, Touch, TouchPhase, KeyCode): the host sets the input
// of the next step (Host.SetMouse, PressKey, Scroll); there are no touches.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; }
		public Vector2 deltaPosition { get; }
		public TouchPhase phase { get; }
	}

	public enum KeyCode
	{
		Space = 32,
		Keypad0 = 256
	}

	public static class Input
	{
		internal static Vector3 nextMouse;
		internal static bool nextButton;
		internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		internal static float nextScroll;

		static bool button, buttonDown, buttonUp;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static float scroll;
		static readonly Touch[] touches = new Touch[0];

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
		}

		internal static void EndStep()
		{
			buttonDown = buttonUp = false;
			keysDown.Clear();
			scroll = 0f;
		}

		internal static void Reset()
		{
			EndStep();
			nextMouse = mousePosition = Vector3.zero;
			nextButton = button = false;
			nextKeys.Clear();
			nextScroll = 0f;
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
			// Every other axis reads 0 here, whereas Unity reads its configured axes, such as
			// Horizontal, and throws for an axis that is not set up.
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
