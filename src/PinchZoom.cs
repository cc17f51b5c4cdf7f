using UnityEngine;

/// <summary>
/// Starts Locked. UnlockZoom allows pinch and wheel zoom. LockZoom eases back to the initial size,
/// then locks again.
/// </summary>
public class PinchZoom : MonoBehaviour
{
	private enum ObjectState { Free, Auto, Locked };
	private GameplayCameraManager gameplayCameraManager;
	private float initialOrthographicSize;
	private float zoomedOrthographicSize;
	private ObjectState currentState;

	private float autoZoomTime;

	private float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
	private float orthoZoomSpeed = 0.08f;        // The rate of change of the orthographic size in orthographic mode.
	private float maxOrthographicZoom = 5f;
	private float autoZoomSpeed = 1f;

	public static PinchZoom instance
	{
		get;
		private set;
	}

	void Awake()
	{
		instance = this;
		currentState = ObjectState.Locked;
	}

	void Start()
	{
		initialOrthographicSize = camera.orthographicSize;
		gameplayCameraManager = GetComponent<GameplayCameraManager> ();
	}

	void Update()
	{		
		if (currentState == ObjectState.Free)
		{
			// If there are two touches on the device...
			if (Input.touchCount == 2)
			{
				// Store both touches.
				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);
				
				// Find the position in the previous frame of each touch.
				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
				
				// Find the magnitude of the vector (the distance) between the touches in each frame.
				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
				
				// Find the difference in the distances between each frame.
				float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;					
				
				// If the camera is orthographic...
				if (camera.isOrthoGraphic)
				{					
					camera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
					// Size is kept between maxOrthographicZoom (5) and the starting size. If the
					// starting size is below 5, the Min wins and the size stays at the start
					// value.
					camera.orthographicSize = Mathf.Max(camera.orthographicSize, maxOrthographicZoom);
					camera.orthographicSize = Mathf.Min(camera.orthographicSize, initialOrthographicSize);

					// Bounds are corrected only when the view grows.
					if (deltaMagnitudeDiff * orthoZoomSpeed > 0) 
					{
							CameraPanner.instance.CorrectBounds ();
					}

					gameplayCameraManager.OnSizeChange ();
				}
				else
				{	
					// Otherwise change the field of view based on the change in distance between the touches.
					camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;				
					camera.fieldOfView = Mathf.Clamp(camera.fieldOfView, 0.1f, 179.9f);					
				}
			} else if (Input.GetAxis ("Mouse ScrollWheel") != 0) // Zoom in and out with mouse scroll
			{							
				// Scrolling up shrinks the size, zooming in. A wheel value of 0.1 gives -2, which
				// is -0.16 in size.
				float deltaScroll = Input.GetAxis ("Mouse ScrollWheel") * -20;

				// If the camera is orthographic...
				if (camera.isOrthoGraphic)
				{			
					camera.orthographicSize += deltaScroll * orthoZoomSpeed;
					camera.orthographicSize = Mathf.Max(camera.orthographicSize, maxOrthographicZoom);
					camera.orthographicSize = Mathf.Min(camera.orthographicSize, initialOrthographicSize);

					if (deltaScroll * orthoZoomSpeed > 0) 
					{
						CameraPanner.instance.CorrectBounds ();
					}

					gameplayCameraManager.OnSizeChange ();
				}
			}	
		}
		else if (currentState == ObjectState.Auto)
		{					
			autoZoomTime += Time.deltaTime * autoZoomSpeed;
			// Eases from the size at lock time to the initial size over 1 / autoZoomSpeed = 1 s.
			// SmoothStep clamps to 1, so the size lands exactly on the initial value and the
			// equality check ends the zoom.
			camera.orthographicSize = Mathf.Lerp (zoomedOrthographicSize, initialOrthographicSize, Mathf.SmoothStep(0, 1, autoZoomTime));
			if (camera.orthographicSize == initialOrthographicSize)
			{
				currentState = ObjectState.Locked;
			}
			gameplayCameraManager.OnSizeChange ();
		}
	}

	/// <summary>
	/// Lock the zoom
	/// </summary>
	public void LockZoom()
	{
		autoZoomTime = 0;
		zoomedOrthographicSize = camera.orthographicSize;
		currentState = ObjectState.Auto;
	}

	/// <summary>
	/// Unlock the zoom
	/// </summary>
	public void UnlockZoom()
	{
		currentState = ObjectState.Free;
	}
}
