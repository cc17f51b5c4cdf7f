/*
 * After a random wait, plays one randomly chosen child particle system, then rolls a new wait. The
 * timer advances only while unpaused, and WorldManager uses the static instance to pause and
 * resume it around camera flights.
 */
using UnityEngine;

public class WaterReflectionController : MonoBehaviour, IPausable
{

	ParticleSystem[] reflections;

	float delayTimer;
	float delay;

	bool isPaused;



	// Singleton
	public static WaterReflectionController instance { get; private set; }

	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		RegisterToPauseManager();

		// The children must include at least one particle system, or the random index in Update
		// has nothing to pick.
		reflections = GetComponentsInChildren<ParticleSystem>();
		ResetTimer();
	}

	// Update is called once per frame
	void Update()
	{
		if ( !isPaused )
		{
			delayTimer += Time.deltaTime;

			if ( delayTimer >= delay )
			{
				reflections[Random.Range( 0, reflections.Length )].Play();
				ResetTimer();
			}
		}
	}

	void ResetTimer()
	{
		delayTimer = 0f;
		// This is the integer overload of Random.Range, whose maximum is exclusive, so the delay
		// is 2, 3 or 4 seconds.
		delay = Random.Range( 2, 5 );
	}



	/// <summary>
	///  Update status for pause system
	/// </summary>
	public void OnPauseGame()
	{
		isPaused = true;
	}

	public void OnResumeGame()
	{
		isPaused = false;
	}

	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable( this );
	}
}
