using UnityEngine;

public class TitleRingController : MonoBehaviour {
	public float speed = 0.5f;
	Vector3 currentAngle;
	// Use this for initialization
	void Start () {
		currentAngle = transform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// The angle grows without wrapping. speed is in degrees per second, and localEulerAngles
		// accepts any value.
		currentAngle.z += Time.deltaTime * speed;
		transform.localEulerAngles = currentAngle;
	}
}
