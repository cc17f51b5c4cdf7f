/*
 * Sizes an intro camera's vertical field of view so a fixed 300-unit width fits at the background
 * distance whatever the aspect ratio. It also maps a 0–1 scroll value to a height between two end
 * positions taken from ScrollController's highest and lowest camera points. At start and on any
 * screen-size change, the FOV is recomputed first and ScrollController and OverlayController are
 * told to resize. The end positions are computed last because they depend on the new FOV.
 */
using UnityEngine;

public class IntroCameraController : MonoBehaviour
{
	Vector2 screenSize;
	float screenRatio;

	new Camera camera;
	Vector2 finalPositions;

	Vector3 currentPosition;

	float backgroundDistance = 973f;

	// Use this for initialization
	void Start()
	{
		camera = GetComponent<Camera>();

		SetScreenSize();
		OnResolutionChanges( Mathf.Abs( backgroundDistance ) );

		SetFinalPositions();
		currentPosition = transform.position;
		// The camera starts at the top end position.
		currentPosition.y = finalPositions.x;
		transform.position = currentPosition;
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( screenSize.x != Screen.width || screenSize.y != Screen.height )
		{
			SetScreenSize();
			OnResolutionChanges( Mathf.Abs( backgroundDistance ) );
			SetFinalPositions();
		}
	}

	void SetScreenSize()
	{
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;

		screenRatio = screenSize.x / screenSize.y;
	}

	void OnResolutionChanges( float currentDistance)
	{
		float fovWidth = 300f;
		// Example: at a 16:9 ratio, 300/1.778*0.5/973 ≈ 0.0867. Its atan doubled gives about 9.9°
		// of vertical FOV.
		camera.fieldOfView = 2.0f * Mathf.Atan( fovWidth / screenRatio * 0.5f / currentDistance ) * Mathf.Rad2Deg;
		ScrollController.instance.UpdateScrollHeight();
		OverlayController.instance.PlanUpdateSize();
	}

	void SetFinalPositions()
	{
		float distance = ScrollController.instance.cameraHighestPosition.z - transform.position.z; // same z for both positions so I can only calculate it once
		float cameraPlaneHeight = 2.0f * distance * Mathf.Tan( camera.fieldOfView * 0.5f * Mathf.Deg2Rad );

		// Puts the camera centre half a view-height below the highest point, so the top edge of
		// the view sits on it. The lowest end mirrors this so the bottom edge sits on the lowest
		// point.
		finalPositions.x = ScrollController.instance.cameraHighestPosition.y - cameraPlaneHeight / 2f;
		distance = ScrollController.instance.cameraLowestPosition.z - transform.position.z;
		cameraPlaneHeight = 2.0f * distance * Mathf.Tan( camera.fieldOfView * 0.5f * Mathf.Deg2Rad );

		finalPositions.y = ScrollController.instance.cameraLowestPosition.y + cameraPlaneHeight / 2f;
	}

	public void SetPosition( float verticalPosition )
	{
		// verticalPosition 1 yields finalPositions.x (top) and 0 yields finalPositions.y (bottom),
		// linearly in between.
		currentPosition.y = finalPositions.x - ( ( finalPositions.x - finalPositions.y ) * ( 1f - verticalPosition ) );
		transform.position = currentPosition;
	}
}
