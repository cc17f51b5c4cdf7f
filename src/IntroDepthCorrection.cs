/*
 * Each frame, places this object at referencePoint's screen position as seen by camera. It keeps
 * the object at the depth it started with, taken relative to the camera. It does this by
 * projecting to screen space and back with the depth set from the initial z.
 */
using UnityEngine;

public class IntroDepthCorrection : MonoBehaviour
{
	public Transform referencePoint;
	public Camera camera;

	Vector3 currentPosition;
	Vector3 initialPosition;

	// Use this for initialization
	void Start()
	{
		currentPosition = initialPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update()
	{
		currentPosition = camera.WorldToScreenPoint( referencePoint.position );
		currentPosition.z = initialPosition.z - camera.transform.position.z;
		currentPosition = camera.ScreenToWorldPoint( currentPosition );
		transform.position = currentPosition;
	}
}
