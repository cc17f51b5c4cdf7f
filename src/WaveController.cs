/*
 * Drives a circular wave whose circle renderer, two sphere trigger rings and overlay quad are all
 * sized from one currentScale value. LaunchWave and ReLaunchWave start it, FixedUpdate grows or
 * shrinks it each physics step, and CancelWave, ForceCancelWave and SuppressWave retract or fade
 * it, all sharing waveMovement, waveDirection and the tracked colors. Child colliders report items
 * through WaveCollisionDetector, which reads GetWaveActive and GetCurrentScale and calls back
 * here; queued items run only when DoAllActions is called. SetGameplayManager must come before a
 * click cancel or a wave return, since both call into it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaveController : MonoBehaviour, IPausable
{
    public AudioSource waveSound;
    /// <summary>
    /// The outer radius minus this gap times 1.25 gives the inner radius; with 0.5 the inner ring
    /// trails by 0.625.
    /// </summary>
    public float collidersDelta = 0.5f;
    public Animator modelAnimator;
    public bool launchWithFugue = true;
	
	private bool isPaused;

	/// <summary>
	/// With the /200 in ExpandWave, full factor and movement 1, the radius changes by 2 units per
	/// second.
	/// </summary>
	private float expandSpeed = 400.0f;
	/// <summary>
	/// Ramps from 0 to 1 at expandSpeedFactorGrowth per second, about 0.63 s, so each launch eases
	/// in.
	/// </summary>
	private float expandSpeedFactor = 0.0f;
	private float expandSpeedFactorGrowth = 1.6f;
    /// <summary>
    /// 0 means idle and gates LaunchWave and FixedUpdate; 1 is normal travel, -5 is the fast
    /// retraction after a cancel, and SuppressWave scales it down.
    /// </summary>
    private float waveMovement = 0.0f;
    private float currentScale = 0.0f;
    /// <summary>
    /// true adds to currentScale and false subtracts; a negative waveMovement reverses this again,
    /// so -5 with true shrinks five times faster.
    /// </summary>
    private bool waveDirection = true;
	private bool isWaveActive = false;
	private bool isWaveSilenced = false;
	/// <summary>
	/// Reset to 0 on each launch, or preset to the passable item count in Exterior mode, then
	/// adjusted through AddItemPassed.
	/// </summary>
	private int itemsPassed = 0;

	/// <summary>
	/// Filled by AddAction, run and emptied by DoAllActions, and dropped on any cancel.
	/// </summary>
	private List<GameplayItem> actionQueue;
	private CircleRenderer cercle;
	private SphereCollider colliderExterieur;
	private SphereCollider colliderInterieur;
	private Transform overlay1;

	private GameplayManager gameplayManager;
	private Animator menuAnimator;
	
	private bool suppressWave = false;
	/// <summary>
	/// Alpha change per second for both suppress fades and the Exterior fade-in; SuppressWave
	/// overwrites it, so later fade-ins use the last value.
	/// </summary>
	private float suppressSpeed = 3;

	// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
	private Color initialCircleColor;
	private Color currentCircleColor;

	private Color initialOverlayColor;
	private Color currentOverlayColor;
	private Material overlay1Material;
	
	/// <summary>
	/// Update moves the sound volume toward waveTargetVolume by this much per second.
	/// </summary>
	private float waveVolumeVariationSpeed = 0.2f;
	private float waveTargetVolume;
	private float waveInitialVolume;
	
	private GameplayItem gameplayItemController;

	/// <summary>
	/// Started only by the Exterior launch; Update marks the wave active half a second later.
	/// </summary>
	private Timer setActiveTimer;
	private bool fadeWaveIn = false;
	
    void Awake()
    {
        currentScale = 0.0f;

		// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
		initialCircleColor = currentCircleColor = new Color(1, 1, 1, 1);

		actionQueue = new List<GameplayItem>();
		setActiveTimer = new Timer ();

		InitPosition ();
    }
	
    void Start()
    {
		// Needs PauseManager.instance to exist by this Start.
		RegisterToPauseManager ();

		// Requires children named Cercle, Colliders/Exterieur, Colliders/Interieur and Overlay1; a
		// missing one makes FindChild return null and these lines throw.
		cercle = transform.FindChild("Cercle").GetComponent<CircleRenderer>();
		cercle.diameter = 0.0f;
		
		colliderExterieur = (SphereCollider)transform.FindChild("Colliders").FindChild("Exterieur").collider;
		colliderInterieur = (SphereCollider)transform.FindChild("Colliders").FindChild("Interieur").collider;

		overlay1 = transform.FindChild("Overlay1");

		// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
		 overlay1Material = overlay1.gameObject.renderer.material;
		initialOverlayColor = currentOverlayColor = overlay1Material.GetColor("_Color");

		menuAnimator = GameObject.Find ("Canvas").GetComponent<Animator> ();
		
		// Keeps the inspector volume as the level fades aim for, then starts silent.
		waveInitialVolume = waveSound.volume;
		waveSound.volume = waveTargetVolume = 0;
    }
 
    void Update()
    {
		// This timer still runs while paused, since only the fades and expansion check isPaused.
		if(setActiveTimer.running && setActiveTimer.GetElapsedTimeSecs() > 0.5)
		{
			isWaveActive = true;
			setActiveTimer.Stop();
		}

        // Only a moving, active wave is cancelled by a click, and short-circuiting means
        // GetEndPhase is reached only in that case.
        if (Input.GetMouseButtonDown(0) && waveMovement != 0 && isWaveActive && gameplayManager.GetEndPhase() == 0)
        {
			CancelWave();
        }

		if(fadeWaveIn && !isPaused)
		{
			FadeWaveIn();
		}

		if(suppressWave && !isPaused)
		{
			DoSuppressWave();
		}

        // Volume steps toward the target with overshoot clamped; the source is stopped once a
        // falling volume reaches 0.
        if (waveTargetVolume > waveSound.volume)
        {
            waveSound.volume += Time.deltaTime * waveVolumeVariationSpeed;
            if (waveTargetVolume < waveSound.volume)
            {
                waveSound.volume = waveTargetVolume;
            }
        }
        else if (waveTargetVolume < waveSound.volume)
        {
            waveSound.volume -= Time.deltaTime * waveVolumeVariationSpeed;
            if (waveTargetVolume > waveSound.volume)
            {
                waveSound.volume = waveTargetVolume;
            }

            if (waveSound.volume == 0)
            {
                waveSound.Stop();
            }
        }
    }
	
    void FixedUpdate()
    {
		// Inside FixedUpdate, the Time.deltaTime read by ExpandWave is the fixed step.
		if(waveMovement != 0 && !isPaused)
		{
         	ExpandWave();
		}
    }
   
  // ------------------------------------------------------------------------------  

    public void LaunchWave()
    {
        // Ignored while a wave is moving or retracting.
        if(waveMovement == 0)
        {
			expandSpeedFactor = 0.0f;

			if(isWaveSilenced)
			{
				ToggleWave();
			}
			
			// The attenuation setting chooses between silencing the music and lowering it.
			if(SettingsManager.instance.GetMusicAttenuationMode())
			{
				MusicManager.instance.SilenceVolume(1f);
			}
			else
			{
				MusicManager.instance.SuppressVolumeDuringGameplay();
			}
			EnableWaveSound(true);
			
			itemsPassed = 0;

			// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
			currentCircleColor = initialCircleColor;
			cercle.ChangeColor(initialCircleColor);
			// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
			currentOverlayColor = initialOverlayColor;
			overlay1Material.SetColor("_Color", initialOverlayColor);
			EnableWaveSound(true);

            // Exterior mode starts the wave outside every item and shrinks it inward, invisible
            // and inactive at first.
            if (WorldManager.instance.specialRules == WorldManager.SpecialRules.Exterior)
            {
                waveMovement = 1;
				waveDirection = false;
				isWaveActive = false;
				setActiveTimer.Start();

					// Example: a farthest item at 4 gives scale 7, outer radius 7, inner 6.375
					// with collidersDelta 0.5, and overlay 14.25.
					float fartherDistanceBetweenAvatarAndItem = WorldManager.instance.GetFartherItemDistance(this.gameObject.transform);
					itemsPassed = WorldManager.instance.GetPassableItemsCount();

					currentScale = fartherDistanceBetweenAvatarAndItem + 3;					
					cercle.diameter = currentScale + 0.15f;
					
					colliderExterieur.radius = currentScale;
					colliderInterieur.radius = currentScale - collidersDelta * 1.25f;
					overlay1.localScale = new Vector3(currentScale * 2 + 0.25f, currentScale * 2 + 0.25f, 1);

					// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
					currentCircleColor = new Color(initialCircleColor.r, initialCircleColor.g, initialCircleColor.b, 0);
					currentOverlayColor = new Color(initialOverlayColor.r, initialOverlayColor.g, initialOverlayColor.b, 0);
					cercle.ChangeColor(currentCircleColor);
					overlay1Material.SetColor("_Color", currentOverlayColor);
					
					fadeWaveIn = true;
            }
            else
            {
				// Grows outward from its current scale and is active at once.
				waveMovement = 1;
				waveDirection = true;
				isWaveActive = true;
            }
        }
    }
 
  // ------------------------------------------------------------------------------   

	public void ReLaunchWave()
	{
		// Restarts outward growth from zero without touching sound, music, isWaveActive or the
		// action queue.
		expandSpeedFactor = 0.0f;
		waveMovement = 1;
		waveDirection = true;			
		isWaveSilenced = false;
		itemsPassed = 0;

		// Si on avait réinverser le mouvement de la vague (sortir directement de l'avatar)
		currentScale = 0;
		cercle.diameter = 0;
		colliderExterieur.radius = 0;
		colliderInterieur.radius = 0;
		overlay1.localScale = Vector3.zero + Vector3.forward;
		cercle.diameter = 0;

		// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
		currentCircleColor = initialCircleColor;
		cercle.ChangeColor(initialCircleColor);
		// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
		currentOverlayColor = initialOverlayColor;
		overlay1Material.SetColor("_Color", initialOverlayColor);
	}

	public void CancelWave()
	{
		// If the manager refuses, nothing changes.
		if(gameplayManager.WaveCancel())
		{
			 // With direction true, -5 shrinks the wave five times faster until ExpandWave reaches
			 // zero and calls WaveBack.
			 waveMovement = -5;
			waveDirection = true;			
			isWaveActive = false;
			// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
			currentOverlayColor.a = 0;
			overlay1Material.SetColor("_Color", currentOverlayColor);
			
			actionQueue.Clear();
			
			EnableWaveSound(false);
		}
	}

	/// <summary>
	/// The same retraction as CancelWave without asking the manager, and it also stops the Exterior
	/// activation timer.
	/// </summary>
	public void ForceCancelWave()
	{
		waveMovement = -5;
		waveDirection = true;			
		isWaveActive = false;
		setActiveTimer.Stop();
		// BIG HACK TO FIX COLOR TRANSPARENCY ISSUES
		currentOverlayColor.a = 0;
		overlay1Material.SetColor("_Color", currentOverlayColor);
		
		actionQueue.Clear();
		
		EnableWaveSound(false);
	}

  // ------------------------------------------------------------------------------  

    void ExpandWave()
    {
		// The factor can pass 1 for one step before the clamp; for example 0.99 plus 0.032 is used
		// once as 1.022.
		if(expandSpeedFactor < 1)
		{
			expandSpeedFactor += Time.deltaTime * expandSpeedFactorGrowth;
		}
		else if( expandSpeedFactor > 1)
		{
			expandSpeedFactor = 1;
		}

        if (waveDirection)
        {
            // At full speed with a 0.02 s step: 400 × 1 × 0.02 / 200 × 1 = 0.04 units per step.
            currentScale += expandSpeed * waveMovement * Time.deltaTime / 200 * expandSpeedFactor;
        }
        else
        {
            currentScale -= expandSpeed * waveMovement * Time.deltaTime / 200 * expandSpeedFactor;
        }
        
		cercle.diameter = currentScale + 0.15f;
		
		colliderExterieur.radius = currentScale >= 0 ? currentScale : 0;
		// The inner ring stays at 0 until the scale passes collidersDelta × 1.25, so neither
		// radius goes negative.
		colliderInterieur.radius = currentScale >= collidersDelta * 1.25f ? currentScale - collidersDelta * 1.25f: 0;
		
		overlay1.localScale = new Vector3(currentScale * 2 + 0.25f , currentScale * 2 + 0.25f, 1);
        
        // Reached only when the wave shrinks. It resets the visuals, sends FixPosition(false) down
        // the grandparent hierarchy with no error if nothing receives it, fades the sound and
        // reports WaveBack.
        if (currentScale <= 0)
        {
			isWaveActive = false;
            currentScale = 0;

            overlay1.localScale = Vector3.zero + Vector3.forward;
            cercle.diameter = 0;
            waveMovement = 0;

			transform.parent.parent.BroadcastMessage("FixPosition", false, SendMessageOptions.DontRequireReceiver);
			EnableWaveSound(false);
			
			gameplayManager.WaveBack();
        }
    }

  // ------------------------------------------------------------------------------   

	void DoSuppressWave()
	{
		// Both alphas drop together, but the circle's alpha decides when to stop; the reset to
		// idle then happens without a WaveBack call.
		currentCircleColor.a -= suppressSpeed * Time.deltaTime;
		cercle.ChangeColor(currentCircleColor);
		
		currentOverlayColor.a -= suppressSpeed * Time.deltaTime;
		overlay1Material.SetColor("_Color", currentOverlayColor);

		if(currentCircleColor.a <= 0)
		{
			suppressWave = false;

			currentScale = 0;
			
			cercle.diameter = 0;
			colliderExterieur.radius = 0;
			colliderInterieur.radius = 0;
			
			overlay1.localScale = Vector3.zero + Vector3.forward;
			cercle.diameter = 0;
			waveMovement = 0;
		}
	}


  // ------------------------------------------------------------------------------  

	void FadeWaveIn()
	{
		// This shares suppressSpeed, so at 3 the fade-in takes about a third of a second.
		currentCircleColor.a += suppressSpeed * Time.deltaTime;
		cercle.ChangeColor(currentCircleColor);

		currentOverlayColor.a += suppressSpeed * Time.deltaTime;
		overlay1Material.SetColor("_Color", currentOverlayColor);

		if(currentCircleColor.a >= 1)
		{
			fadeWaveIn = false;
		}
	}


  // ------------------------------------------------------------------------------  

	void EnableWaveSound(bool b)
	{
		// Starting plays the clip and aims at the captured volume; stopping only lowers the
		// target, so Update fades the sound and stops it.
		if(b)
		{
			waveSound.Play();
			waveTargetVolume = waveInitialVolume;
		}
		else
		{
			waveTargetVolume = 0;
		}
	}


  // ------------------------------------------------------------------------------  

	public void SuppressWave(float speedFactor = 0.5f, float speed = 3)
	{
		// Slows the wave instead of stopping it by scaling waveMovement; 1 × 0.5 gives half speed
		// while the circle fades over about a third of a second at speed 3.
		suppressWave = true;
		isWaveActive = false;
		setActiveTimer.Stop();
		fadeWaveIn = false;
		waveMovement *= speedFactor;
		suppressSpeed = speed;
		
		EnableWaveSound(false);
	}

  // ------------------------------------------------------------------------------  
  
	public void AddAction(GameplayItem gpi)
	{
		actionQueue.Add( gpi);
	}

    public void DoAllActions()
    {
        // Items run in queue order, and a queued statue is also recorded on the controlling item
        // when that item is a statue too.
        for(int i = 0; i < actionQueue.Count; i++)
		{
			actionQueue[i].DoAction();
			if((gameplayItemController != null) && (actionQueue[i].type == GameplayItem.Type.Statue && gameplayItemController.type == GameplayItem.Type.Statue))
			{
				gameplayItemController.AddTouchedStatue(actionQueue[i]);
			}
		}
		actionQueue.Clear();
    }

  // ------------------------------------------------------
  
  	/// <summary>
  	/// Toggles on and off the effect of the wave. Does not destroy anything.
  	/// </summary>
	public void ToggleWave()
	{
		// Silencing turns the circle translucent red and hides the overlay; LaunchWave clears it
		// before starting.
		if(isWaveSilenced)
		{
			isWaveSilenced = false;
			cercle.ChangeColor(new Color(1, 1, 1, 1));
			overlay1.gameObject.SetActive(true);
		}
		else
		{
			isWaveSilenced = true;
			cercle.ChangeColor(new Color(0.8f, 0.07f, 0.07f, 0.35f));
			overlay1.gameObject.SetActive(false);
		}
	}


  // ------------------------------------------------------------------------------  

	public bool GetWaveDirection()
	{
		return waveDirection;
	}

  // ------------------------------------------------------------------------------  

	public void ChangeWaveDirection()
	{
		// Flipping mid-flight turns growth into shrinking and back; a shrinking wave then ends
		// through ExpandWave at zero.
		waveDirection = !waveDirection;
	}

  // ------------------------------------------------------------------------------
  
    public bool GetWaveActive()
    {
        return isWaveActive;
    }

  // ------------------------------------------------------------------------------  

	public void AddItemPassed(int i)
	{
		itemsPassed += i;
	}
	
  // ------------------------------------------------------------------------------  
  
	public int GetItemPassed()
	{
		return itemsPassed;
	}
    
  // ------------------------------------------------------------------------------  

 	public  bool IsWaveSilenced()
    {
        return isWaveSilenced;
    }

  // ------------------------------------------------------------------------------  

            
    public void OnWaveStopped()
    {
        // Both the animator and the controlling item are optional here.
        if (modelAnimator != null)
            modelAnimator.SetTrigger("WaveStopped");

        if (gameplayItemController != null)
            gameplayItemController.Reinit(false);
    }
    
  // ------------------------------------------------------------------------------  

    public void SetGameplayManager(GameplayManager gpm)
    {
        gameplayManager = gpm;
    }

  // ------------------------------------------------------------------------------  

    public void SetGameplayItemController(GameplayItem gi)
    {
        gameplayItemController = gi;
    }

  // ------------------------------------------------------------------------------  

    public float GetCurrentScale()
    {
        return currentScale;
    }

  // ------------------------------------------------------------------------------  

    public GameplayItem GetGameplayItem()
    {
        return gameplayItemController;
    }

  // ------------------------------------------------------------------------------  
  
  	/// <summary>
  	/// Initializes the position of the wave (x and z arec corrected to be at the center of the concerned tile.) This method does not affect the y axis.
  	/// </summary>
    public void InitPosition()
    {
        transform.position = new Vector3(CustomMath.GetClosestMultiple(transform.position.x, 0.5f), transform.position.y, CustomMath.GetClosestMultiple(transform.position.z, 0.5f));
    }
    
    // ------------------------------------------------------------------------------
	//Pause Manager
	
	public void OnPauseGame()
	{
		// Pausing halts expansion and fades, but not the sound ramp or the activation timer.
		isPaused = true;
	}
	
	public void OnResumeGame()
	{
		isPaused = false;
	}
	
	public void RegisterToPauseManager()
	{
		PauseManager.instance.RegisterPausable(this);
	}
}
