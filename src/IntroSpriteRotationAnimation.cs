/*
 * Spins the object around its local z axis at a set number of degrees per second, starting from
 * its initial rotation.
 */
using UnityEngine;

public class IntroSpriteRotationAnimation : MonoBehaviour
{
	private void Start()
	{
		this.transform = base.GetComponent<Transform>();
		this.currentAngles = this.transform.localEulerAngles;
	}

	private void Update()
	{
		this.currentAngles.z += this.speed * Time.deltaTime;
		// Keeps the stored angle below 360 when the speed is positive.
		if (this.currentAngles.z > 360f)
		{
			this.currentAngles.z -= 360f;
		}
		this.transform.localEulerAngles = this.currentAngles;
	}

	private Transform transform;

	private Vector3 currentAngles;

	[SerializeField]
	private float speed = 1f;
}
