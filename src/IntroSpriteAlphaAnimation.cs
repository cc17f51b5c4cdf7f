/*
 * Makes a sprite's colour pulse smoothly between two serialized colours, each instance at its own
 * randomly scaled speed.
 */
using UnityEngine;

public class IntroSpriteAlphaAnimation : MonoBehaviour
{
	private void Start()
	{
		this.spriteRenderer = base.GetComponent<SpriteRenderer>();
		this.speed *= Random.Range(0.8f, 2f);
	}

	private void Update()
	{
		// The sine is mapped from -1..1 to 0..1, so a sine of 0 gives the halfway colour.
		this.spriteRenderer.color = Color.Lerp(this.color1, this.color2, (Mathf.Sin((Time.time + this.speed) * this.speed) + 1f) / 2f);
	}

	[SerializeField]
	private Color color1;

	[SerializeField]
	private Color color2;

	private SpriteRenderer spriteRenderer;

	[SerializeField]
	private float speed = 1f;
}
