using UnityEngine;

/// <summary>
/// Turns a horizontal swipe (press and release of the mouse or of a touch, moved sideways past
/// threshold and farther than up or down) into WorldChoiceMenuController.SwipeTrigger; a swipe to
/// the left passes true. LockTrigger(true) ignores swipes until LockTrigger(false).
/// </summary>
public class SwipeEventsTrigger : MonoBehaviour
{
	// Sideways distance in pixels between press and release.
	public float threshold = 50;

	private bool isLocked;
	private bool isPressed;
	private Vector2 pressPosition;

	public static SwipeEventsTrigger instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		// Touches first: a touch also moves the emulated mouse, which must not count twice.
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				Press(touch.position);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				Release(touch.position);
			}
		}
		else if (Input.GetMouseButtonDown(0))
		{
			Press(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Release(Input.mousePosition);
		}
	}

	public void LockTrigger(bool locked)
	{
		isLocked = locked;

		// A press taken by a level button is no swipe, even when it ends after the unlock.
		if (locked)
		{
			isPressed = false;
		}
	}

	private void Press(Vector2 position)
	{
		if (!isLocked)
		{
			isPressed = true;
			pressPosition = position;
		}
	}

	private void Release(Vector2 position)
	{
		if (!isPressed)
		{
			return;
		}
		isPressed = false;

		Vector2 move = position - pressPosition;
		if (Mathf.Abs(move.x) > threshold && Mathf.Abs(move.x) > Mathf.Abs(move.y))
		{
			WorldChoiceMenuController.instance.SwipeTrigger(move.x < 0);
		}
	}
}
