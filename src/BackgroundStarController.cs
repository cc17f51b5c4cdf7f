/*
 * Makes a background star twinkle. A timer runs up to a random per-star delay and then wraps to
 * zero. The sprite's alpha follows shineCurve during the first shineLength seconds of each cycle
 * and holds the curve's start value otherwise. The halo particles play on each wrap. Pausing
 * through the pause manager freezes the timer and the halo.
 */
using UnityEngine;

public class BackgroundStarController : MonoBehaviour, IPausable
{
	public ParticleSystem haloPS;

	public SpriteRenderer sprite;
	public AnimationCurve shineCurve;
	public float shineLength;

	public float rangeMin;
	public float rangeMax;

	float t;
	float shineDelay;

	Color currentColor;

	bool isPaused;



	// Use this for initialization
	void Start()
	{
		RegisterToPauseManager();

		shineDelay = Random.Range( rangeMin, rangeMax );
		// The starting phase is random within the delay, so stars that start together are out of
		// step.
		t = Random.Range( 0, shineDelay );
		currentColor = sprite.color;
	}

	// Update is called once per frame
	void Update()
	{
		if ( !isPaused )
		{
			// The timer resets only once it has exceeded shineDelay, so it lands on exactly zero
			// just on the wrap frame, and that frame is the one that plays the halo below.
			t = t > shineDelay ? 0 : t + Time.deltaTime;

			currentColor.a = t <= shineLength ? shineCurve.Evaluate( t / shineLength ) : shineCurve.Evaluate( 0 );

			if ( t == 0 && haloPS )
			{
				haloPS.Play();
			}

			sprite.color = currentColor;
		}
	}



	/// <summary>
	///  Update status for pause system
	/// </summary>
	public void OnPauseGame()
	{
		isPaused = true;
		if( haloPS != null )
			haloPS.Pause();
	}

	public void OnResumeGame()
	{
		isPaused = false;
		if( haloPS != null )
			haloPS.Play();
	}

	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable( this );
	}
}
