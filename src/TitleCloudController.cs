/*
 * Moves the object right at speed units per second and snaps it back to its start after one sprite
 * width, so a repeating sprite appears to scroll endlessly.
 */
using UnityEngine;

public class TitleCloudController : MonoBehaviour {
	public float speed = 0.5f;

	float spriteWidth;
	Vector3 currentPosition;
	Vector3 initialPosition;

	// Use this for initialization
	void Awake () {
		spriteWidth = GetComponentInChildren<SpriteRenderer> ().bounds.size.x;
		currentPosition = initialPosition = transform.position;
	}

	// Update is called once per frame
	void Update () {
		currentPosition.x += Time.deltaTime * speed;
		if (currentPosition.x >= initialPosition.x + spriteWidth) {
			currentPosition.x = initialPosition.x;
		}
		transform.position = currentPosition;
	}
}
