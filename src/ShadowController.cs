/*
 * Fades a sprite's alpha toward a target set by SetAlpha. Start makes the sprite transparent but
 * remembers its original color, and a negative alpha restores that original alpha. At speed 2, a
 * fade takes half a second.
 */
using UnityEngine;

public class ShadowController : MonoBehaviour, IPausable
{
	private SpriteRenderer spriteRenderer;
	private Color startColor;
	private Color initialColor;
	private Color currentColor;
	private Color targetColor;
	private float t;
	private bool isPaused;	
	private float speed = 2f;

	void Start () 
	{
		RegisterToPauseManager ();
		spriteRenderer = GetComponent<SpriteRenderer> ();
		startColor = spriteRenderer.color;
		spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
		currentColor = targetColor = initialColor = spriteRenderer.color;
	}
	
	void Update ()
	{
		if (!isPaused)
		{
			// Mathf.Lerp clamps t, so alpha reaches the target exactly and the fade stops.
			if (targetColor.a != currentColor.a)
			{
				t += speed * Time.deltaTime;
				currentColor.a = Mathf.Lerp(initialColor.a, targetColor.a, t);
				spriteRenderer.color = currentColor;
			}
		}
	}

	public void SetAlpha (float alpha)
	{
		if (alpha < 0)
		{
			targetColor.a = startColor.a;
		}
		else
		{
			targetColor.a = alpha;
		}
		// Starting from the current alpha lets a new fade take over mid-fade without a jump.
		initialColor = currentColor;
		t = 0;
	}


	public void OnPauseGame()
	{
		this.isPaused = true;
	}
	
	public void OnResumeGame()
	{
		this.isPaused = false;
	}
	
	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable(this);
	}
}
