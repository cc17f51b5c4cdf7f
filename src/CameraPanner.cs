/*
 * Pans an orthographic camera by dragging and keeps its view inside the rectangle recorded by
 * Initialize. Update is driven by three states. Free follows the pointer. Auto glides back to the
 * recorded position and then switches to Locked. Locked ignores input. Initialize must run before
 * any panning because CorrectBounds reads the arrays it allocates, and GameplayCameraManager calls
 * it after every camera resize.
 */
using UnityEngine;

public class CameraPanner : MonoBehaviour
{	
	private float paningSensibility = 0.33f;

	private enum ObjectState
	{
		Free,
		Auto,
		Locked
	}

	public static CameraPanner instance { get; private set; }
	/// <summary>
	/// ResetClick clears this to ignore the rest of a press. It is set again only when no touch or
	/// mouse button is held.
	/// </summary>
	bool couldPan = true;
	ObjectState currentState;
	/// <summary>
	/// -Vector3.one means no sample has been taken yet in this press, so the first frame only
	/// records a position and moves nothing.
	/// </summary>
	Vector3 previousMousePosition = -Vector3.one;

	Vector3 initialLocalPosition;
	Vector3 panedLocalPosition;
	float autoPanSpeed = 1f;
	float autoPanTime;

	/// <summary>
	/// The index order is top y, right x, bottom y, left x.
	/// </summary>
	float[] initialCameraBounds;
	float[] currentCameraBounds;

	void Awake()
	{
		instance = this;
		currentState = ObjectState.Locked;
	}

	void Update()
	{
		if(currentState == ObjectState.Free)
		{
			if(Input.touchCount == 1 || Input.GetMouseButton(0))
			{		
				if(couldPan)
				{
					if(previousMousePosition != -Vector3.one)
					{
						Vector3 diff;
						diff = Input.mousePosition - previousMousePosition;

						// Safe division
						float fDPI = 160;
						if (Screen.dpi != 0)
						{
							fDPI = Screen.dpi;
						}

						float fOrthographicSize = camera.orthographicSize;
						// View size over dpi turns screen pixels into world units, and the minus
						// sign makes the scene follow the pointer. For example, a 160 px drag at
						// 160 dpi with size 5 moves the camera by -0.33 × 5 = -1.65 units.
						Vector3 vecTranslation = (((-diff) * paningSensibility) * fOrthographicSize) / fDPI;

						transform.Translate(vecTranslation, Space.World);
						
						CorrectBounds();
					}
					
					previousMousePosition = Input.mousePosition;
				}
			}

			if(Input.touchCount == 0 && !Input.GetMouseButton(0))
			{
				couldPan = true;
				
				previousMousePosition = -Vector3.one;
			}
		}
		else if(currentState == ObjectState.Auto)
		{
			// With autoPanSpeed 1 the glide lasts about one second. SmoothStep clamps at 1, so
			// Lerp lands exactly on initialLocalPosition and the equality test below can succeed.
			autoPanTime += Time.deltaTime * autoPanSpeed;

			transform.localPosition = Vector3.Lerp(panedLocalPosition, initialLocalPosition, Mathf.SmoothStep(0f, 1f, autoPanTime));

			if(transform.localPosition == initialLocalPosition)
			{
				currentState = ObjectState.Locked;
			}

			CorrectBounds();
		}
	}

	public void Initialize()
	{
		initialLocalPosition = transform.localPosition;

		initialCameraBounds = new float[4];
		currentCameraBounds = new float[4];

		initialCameraBounds[0] = transform.localPosition.y + camera.orthographicSize;
		// Half the view width is size × width / height. At size 5 on a 1024×768 screen that is
		// about 6.67.
		initialCameraBounds[1] = transform.localPosition.x + camera.orthographicSize * Screen.width / Screen.height;
		initialCameraBounds[2] = transform.localPosition.y - camera.orthographicSize;
		initialCameraBounds[3] = transform.localPosition.x - camera.orthographicSize * Screen.width / Screen.height;
	}

	/// <summary>
	/// Each view edge that has passed its recorded counterpart is translated back by the overshoot.
	/// The camera can therefore move only as far as its current view still fits inside the recorded
	/// rectangle, and at an unchanged size that leaves no room to move.
	/// </summary>
	public void CorrectBounds()
	{
		currentCameraBounds[0] = transform.localPosition.y + camera.orthographicSize;
		currentCameraBounds[1] = transform.localPosition.x + Camera.main.orthographicSize * Screen.width / Screen.height;
		currentCameraBounds[2] = transform.localPosition.y -  camera.orthographicSize;
		currentCameraBounds[3] = transform.localPosition.x - Camera.main.orthographicSize * Screen.width / Screen.height;

		if(currentCameraBounds[0] > initialCameraBounds[0])
		{
			transform.Translate(new Vector3(0f, initialCameraBounds[0] - currentCameraBounds[0], 0f),Space.World);
		}

		if(currentCameraBounds[1] > initialCameraBounds[1])
		{
			transform.Translate(new Vector3(initialCameraBounds[1] - currentCameraBounds[1], 0f, 0f), Space.World);
		}

		if(currentCameraBounds[2] < initialCameraBounds[2])
		{
			transform.Translate(new Vector3(0f, initialCameraBounds[2] - currentCameraBounds[2], 0f), Space.World);
		}

		if(currentCameraBounds[3] < initialCameraBounds[3])
		{
			transform.Translate(new Vector3(initialCameraBounds[3] - currentCameraBounds[3], 0f, 0f), Space.World);
		}
	}

	// ------------------------------------------
	// Public functions
	public void ResetClick()
	{
		couldPan = false;
	}

	/// <summary>
	/// Starts the glide from wherever the camera is now. Update switches to Locked on arrival.
	/// </summary>
	public void LockPaning()
	{
		autoPanTime = 0f;
		panedLocalPosition = transform.localPosition;
		currentState = ObjectState.Auto;
	}

	public void UnlockPaning()
	{
		currentState = ObjectState.Free;
	}
}
