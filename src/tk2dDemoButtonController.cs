/*
 * Turns the object about its local up axis each frame; the spin methods set the speed in degrees
 * per second, and zero stops it.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Demo/tk2dDemoButtonController")]
public class tk2dDemoButtonController : MonoBehaviour
{
	// Button spin controls
	float spinSpeed = 0.0f;

	void Update()
	{
		transform.Rotate(Vector3.up, spinSpeed * Time.deltaTime);
	}

	// spin methods
	void SpinLeft()
	{
		spinSpeed = 4.0f;
	}

	void SpinRight()
	{
		spinSpeed = -4.0f;
	}

	void StopSpinning()
	{
		spinSpeed = 0.0f;
	}
}
