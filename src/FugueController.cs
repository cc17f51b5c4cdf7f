/*
 * Drives the character model. It hides the model at start, lowers it from 25 units up with a
 * double spin when a world starts, and reveals it when a level starts. A quick click, accepted
 * only after GiveControl(true) and while not already conducting, broadcasts FixPosition, plays the
 * conduct animation and launches waves, so SetGameplayManager must run first. Update also varies
 * the idle animation and advances the descent, and both stop while the game is paused.
 */
using UnityEngine;

public class FugueController : MonoBehaviour, IPausable
{
	public AnimationCurve descentCurve;
	public AnimationCurve rotationCurve;
	public ParticleSystem descentPS;
	public ParticleSystem disappearPS;
	public WaveController onde;
	public GameObject modele;
	public Transform rootObject;
	public ParticleSystem clickPS;
	public AudioSource clickSE;
	
	public float descentSpeed = 5f;
	
	public bool isMovable = true;
	
	bool hasControl = false;
	bool isPaused = false;
	
	[HideInInspector]
	public bool isConducting = false;

	GameplayManager gameplayManager;
	SkinnedMeshRenderer modeleRenderer;
	Animator animator;
	Timer clickTimer;

	[HideInInspector]
	public bool canLaunchWave = false;
	bool isDescending = false;

	Vector3 currentPosition;
	Vector3 startPosition;
	Vector3 endPosition;
	float t = 0f;

	Vector3 startAngles;
	Vector3 endAngles;
	Vector3 currentAngles;

	// Delegation de rendu pour 1 frame en cas de changement de position par changement de monde
	bool showRendererNextFrame = false;
	
	float idleRandom;
	Timer idleTimer;
	
	Timer SimonRingPatternTimer = new Timer();
	
	void Awake()
	{
		clickTimer = new Timer();
		// This resting local position is where the descent ends.
		startPosition = modele.transform.localPosition;
		
		animator = modele.GetComponent<Animator>();
		
		modeleRenderer = modele.GetComponentInChildren<SkinnedMeshRenderer>();
		modeleRenderer.enabled = false;
		
		idleTimer = new Timer();
	}
	
	void Start()
	{
		RegisterToPauseManager();

		if(!isMovable)
		{
			gameObject.AddComponent<FixedItem>();
			
			animator.SetLayerWeight(1, 0f);
		}
		else
		{
			MovableItem movableController = gameObject.AddComponent<MovableItem>();
			movableController.model = modele;
			movableController.SetParentObject(rootObject);
			movableController.Initialize();
		}
		
		clickSE.volume *= SettingsManager.instance.GetEffectsVolume();
	}
	
	void OnEnable()
	{
		if(!isMovable)
		{
			animator.SetLayerWeight(1, 0f);
		}
	}

	void Update()
	{
		// This check runs even while paused, so RingPattern fires once about 0.2 s after
		// StartLevelSimon.
		if(SimonRingPatternTimer.running)
		{
			if(SimonRingPatternTimer.GetElapsedTimeSecs() > 0.2f)
			{
				gameplayManager.RingPattern();
				SimonRingPatternTimer.Stop();
			}
		}

		if (!isPaused)
		{
			if(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle01"))
			{
				if(!idleTimer.running)
				{
					idleTimer.Start();
				}
				else if(idleTimer.GetElapsedTimeSecs() > 7.0)
				{
					animator.SetFloat("IdleRandom",Random.Range(0.51f,3.5f));
					idleTimer.Stop();
				}
			}
			else
			{
				animator.SetFloat("IdleRandom", 0f);
				idleTimer.Stop();
			}
			
			if(isDescending)
			{
				Descend();
			}
		}
		
		if(showRendererNextFrame)
		{
			modeleRenderer.enabled = true;
			showRendererNextFrame = false;
		}
	}
	// Start Level de départ
	public void StartWorld()
	{
		// endPosition is the raised point the model starts from, and the startPosition recorded in
		// Awake is where it lands.
		endPosition = new Vector3(modele.transform.localPosition.x, modele.transform.localPosition.y + 25f, modele.transform.localPosition.z);
		modele.transform.localPosition = endPosition;
		currentPosition = endPosition;
		startAngles = modele.transform.localEulerAngles;
		modeleRenderer.enabled = true;

		animator.Play("Descending");
		
		descentPS.Play();
		
		isDescending= true;
		t = 0f;
	}

	public void StartLevel()
	{
		showRendererNextFrame = true;
		animator.Play("Landing2");
		disappearPS.Play();
		
		if(!isMovable)
		{
			animator.SetLayerWeight(1, 0f);	
		}
	}
	
	public void StartLevelSimon()
	{
		SimonRingPatternTimer.Start();
		isConducting = false;
	}

	void OnMouseDown()
	{
		if(hasControl && !isConducting)
		{
			clickTimer.Start();

			canLaunchWave = true;
		}
	}

	void OnMouseUpAsButton()
	{
		if(clickTimer.running)
		{
			clickTimer.Stop();

			// Only a press released within half a second counts, so longer holds launch nothing.
			if(clickTimer.GetElapsedTimeSecs() < 0.5)
			{
				if(canLaunchWave)
				{
					rootObject.parent.BroadcastMessage("FixPosition", true, SendMessageOptions.DontRequireReceiver);

					animator.SetBool("Conduct", true);

					// This blocks further clicks until StartLevelSimon clears it.
					isConducting = true;

					gameplayManager.LaunchWaves();

					clickPS.Play();
					clickSE.Play();
				}
			}
		}
	}

	public void Descend()
	{
		// With descentSpeed 5, t rises by 0.25 per second, so the descent lasts 4 s. The two
		// curves shape the height and a 720° spin.
		t += Time.deltaTime / 20f * descentSpeed;

		if(t <= 1f)
		{
			currentPosition.y =  Mathf.Lerp(endPosition.y, startPosition.y, descentCurve.Evaluate(t));
			modele.transform.localPosition = currentPosition;

			// Only the y component of currentAngles is ever set, so the model's x and z local
			// angles stay at 0 during the descent.
			currentAngles.y = Mathf.Lerp(startAngles.y, startAngles.y + 720f, rotationCurve.Evaluate(t));
			modele.transform.localEulerAngles = currentAngles;

		}
		else
		{
			// Snaps exactly onto the resting position, while the rotation keeps its last evaluated
			// value.
			modele.transform.localPosition = startPosition;
			isDescending = false;
		}
	}

	public void TriggerPattern()
	{
		gameplayManager.RingPattern();
	}

	public void Disappear()
	{
		disappearPS.Play();

		modeleRenderer.enabled = false;
	}
	
	public void ResetIdleTimer()
	{
		idleTimer.Stop();
	}
	
	public void OnMoved()
	{
		gameplayManager.InfobulleOnFugueMoved();
	}
	
	public void SetGameplayManager(GameplayManager gm)
	{
		gameplayManager = gm;
	}
	
	public void GiveControl(bool b)
	{
		hasControl = b;
	}
	
	public void OnPauseGame()
	{
		isPaused = true;
		// Setting animator speed to zero freezes animations, and Update also skips the idle and
		// descent logic while isPaused is set.
		animator.speed = 0f;
	}
	
	public void OnResumeGame()
	{
		isPaused = false;
		animator.speed = 1f;
	}
	
	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable(this);
	}
}
