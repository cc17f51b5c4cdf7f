using UnityEngine;

public class IntroWindTarget : MonoBehaviour
{
	[SerializeField]
	AnimationCurve rotationCurve;

	float speed;
	Vector3 currentEulerAngles;
	float initialAngle; //mettre initial angle 1 fois au début

	float offset;

	// Use this for initialization
	void Start()
	{
		speed = Random.Range( 0.6f, 1.1f );
		currentEulerAngles = transform.localEulerAngles;
		initialAngle = currentEulerAngles.z;

		offset = transform.position.x;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Sways between the initial angle and up to 30 degrees times speed the other way; starting
		// from x offsets the phase so neighbouring objects differ.
		currentEulerAngles.z = initialAngle + ( rotationCurve.Evaluate( ( Mathf.Sin( Time.time + offset ) + 1 ) / 2 ) * -30 * speed );

		transform.localEulerAngles = currentEulerAngles;
	}
}
