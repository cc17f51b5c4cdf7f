using UnityEngine;

public class LightFlickering : MonoBehaviour
{
	float time;
	float speed;

	Vector3 currentScale;
	Vector3 initialScale;

	// Use this for initialization
	void Start()
	{
		currentScale = initialScale = transform.localScale;
		speed = Random.Range( 1f, 1.5f );
	}
	
	// Update is called once per frame
	void Update()
	{
		time += Time.deltaTime * speed;
		// Scales uniformly around the initial x scale by ±0.1.
		currentScale = Vector3.one * ( initialScale.x + Mathf.Sin( time ) / 10 );
		transform.localScale = currentScale;
	}
}
