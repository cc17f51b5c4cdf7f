/*
 * Runs one world of levels. It loads the world's progress grid and puts the camera rig at the
 * current level's location. Each frame it handles the intro animation steps, the end-of-world tap,
 * the conclusion timer and the camera flight between levels. GoToNextLevel advances currentLevel,
 * picks that level's GameplayManager and starts a flight. MoveCamera eases the rig along, swings
 * its yaw, starts the level near the end and, on the last level of a normal world, arms the
 * conclusion. Other scripts use the static instance and the OnLevelStart event. SaveCurrentLevel
 * records progress through ES2.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldManager : MonoBehaviour
{
	public enum WorldType
	{
		Normal,
		Bonus,
		Tutorial
	}

	public enum SpecialRules
	{
		None,
		Blind,
		Exterior,
		Chords,
		Simon
	}

	[Header( "Général" )]
	public WorldType worldType;
	public SpecialRules specialRules;

	[Header( "Niveaux" )]
	public int currentLevel;
	public GameObject[] levels;
	public Vector3[] cameraLocations;

	[Header( "Menus" )]
	public Animator introAnimator;
	public Animator conclusionAnimator;
	public Text currentLevelTextField;
	public ConclusionTokensManager conclusionTokensManager;

	[Header( "Indicateurs" )]
	public Color movableIconsColor;
	public Color movableIconsBackgroundColor;


	public delegate void LevelStartAction();
	public static event LevelStartAction OnLevelStart;

	public static WorldManager instance { get; private set; }

	int initialLevel;
	GameplayManager currentGameplayManager;
	Transform cameraTransform;
	GameplayCameraManager gameplayCameraManager;
	Vector3 startCameraPosition;
	Vector3 targetCameraPosition;
	float cameraMoveTime;
	bool isCameraMoving;
	Vector3 cameraInitialEulerAngles;
	Vector3 cameraCurrentEulerAngles;

	float cameraSwingYaw;
	bool currentLevelStarted;
	bool initialLevelEnabled;
	bool conclusionLaunched;

	float cameraSpeed = 0.15f;
	float cameraAngularAmplitude = 4f;

	Timer conclusionTimer;
	double conclusionDelay = 2.2;

	bool EndWorld;

	Timer bonusWorldEndTimer;

	int[,] mainWorldsSave;
	int[,] bonusWorldsSave;



	private void Awake()
	{
		instance = this;
		// The StartLevel preference picks the opening level and falls back to 0. It is kept in
		// initialLevel for GetInitialLevel.
		currentLevel = PlayerPrefs.HasKey( "StartLevel" ) ? PlayerPrefs.GetInt( "StartLevel" ) : 0;
		initialLevel = currentLevel;

		conclusionTimer = new Timer();
		bonusWorldEndTimer = new Timer();
	}

	// Use this for initialization
	void Start()
	{
		// Load save
		if ( worldType == WorldType.Normal )
		{
			// Rows are worlds and columns are levels: 8 by 10 for normal worlds and 16 by 5 for
			// bonus worlds. A fresh grid is all zero. SaveCurrentLevel writes 1 for skipped and 2
			// for passed.
			if ( ES2.Exists( "save?tag=mainWorlds" ) )
				mainWorldsSave = ES2.Load2DArray<int>( "save?tag=mainWorlds" );
			else
				mainWorldsSave = new int[8, 10];
		}
		else if ( worldType == WorldType.Bonus )
		{
			if ( ES2.Exists( "save?tag=bonusWorlds" ) )
				bonusWorldsSave = ES2.Load2DArray<int>( "save?tag=bonusWorlds" );
			else
				bonusWorldsSave = new int[16, 5];
		}
		
		// The rig moved between levels is the main camera's parent, not the camera itself.
		cameraTransform = Camera.main.transform.parent.transform;
		gameplayCameraManager = Camera.main.GetComponent<GameplayCameraManager>();

		// cameraLocations needs an entry for every level index used, since flights target
		// cameraLocations[currentLevel].
		cameraTransform.localPosition = cameraLocations[currentLevel];
		cameraInitialEulerAngles = cameraTransform.localEulerAngles;
		cameraCurrentEulerAngles = cameraInitialEulerAngles;
		UpdateCurrentGameplayManager();

		if ( conclusionAnimator != null )
			conclusionAnimator.gameObject.SetActive( false );

		if ( introAnimator != null )
			introAnimator.GetComponent<Canvas>().enabled = true;

		// The intro is kept only when the world opens on level 0.
		if ( currentLevel != 0 && introAnimator != null )
			introAnimator.gameObject.SetActive( false );

		UpdateLevelTextField();

		// Etablit des détails pour les icones mouvants
		GameObject[] movableIcons = GameObject.FindGameObjectsWithTag( "Icones mouvants" );
		foreach ( GameObject go in movableIcons )
		{
			SpriteRenderer[] sprite = go.GetComponentsInChildren<SpriteRenderer>();
			foreach ( SpriteRenderer sr in sprite )
			{
				// Children named "fond" get the background colour, and every other sprite gets the
				// icon colour.
				if ( sr.gameObject.name == "fond" )
				{
					sr.color = movableIconsBackgroundColor;
				}
				else
				{
					sr.color = movableIconsColor;
				}
			}
			
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// This timer is started by GoToNextLevel when there is no next level. 2.5 s after the
		// camera flies away, the world is left for the title.
		if ( bonusWorldEndTimer.running && bonusWorldEndTimer.GetElapsedTimeSecs() > 2.5 )
		{
			bonusWorldEndTimer.Stop();
			QuitWorld();
			OverlayController.instance.Close( "titre" );
		}

		// This is armed by WaitForNext. The first touch or click afterwards leaves the world.
		if ( EndWorld && ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetMouseButtonDown( 0 ) ) )
		{
			EndWorld = false;
			QuitWorld();
			conclusionAnimator.SetTrigger( "Hide" );

			// Discern if there are more worlds
			if ( PlayerPrefs.GetInt( "CurrentWorld" ) == 8 && worldType == WorldType.Normal )
			{
				PlayerPrefs.SetInt( "gotoCredits", 1 );
				OverlayController.instance.Close( "credits" );
			}
			else
			{
				OverlayController.instance.Close( "titre" );
			}
		}

		// Runs once, on the first Update after Start. It activates the opening level's neighbours,
		// starts its manager and raises OnLevelStart.
		if ( !initialLevelEnabled )
		{
			EnableLevel( currentLevel );
			initialLevelEnabled = true;

			if ( currentGameplayManager )
				currentGameplayManager.StartLevel();

			if ( OnLevelStart != null )
				OnLevelStart();
		}

		// This is the intro sequence on level 0 of a normal world. A tap during an animation jumps
		// it to its shown state, and a tap on a shown state moves on. The final tap hides the
		// intro and flies to level 1.
		if ( currentLevel == 0 && worldType == WorldType.Normal )
		{
			if ( introAnimator.GetCurrentAnimatorStateInfo( 0 ).IsName( "show text" ) )
			{
				if ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetMouseButtonDown( 0 ) )
				{
					introAnimator.Play( "text shown" );
				}
			}
			else if ( introAnimator.GetCurrentAnimatorStateInfo( 0 ).IsName( "text shown" ) )
			{
				IngameMenuController.instance.ShowNextButton();

				if ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetMouseButtonDown( 0 ) )
				{
					introAnimator.SetTrigger( "showTitle" );
				}
			}
			else if ( introAnimator.GetCurrentAnimatorStateInfo( 0 ).IsName( "show title" ) )
			{
				IngameMenuController.instance.HideNextButton();

				if ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetMouseButtonDown( 0 ) )
				{
					introAnimator.Play( "title shown" );
				}
			}
			else if ( introAnimator.GetCurrentAnimatorStateInfo( 0 ).IsName( "title shown" ) )
			{
				IngameMenuController.instance.ShowNextButton();

				if ( Input.touchCount > 0 && Input.GetTouch( 0 ).phase == TouchPhase.Began || Input.GetMouseButtonDown( 0 ) )
				{
					introAnimator.SetTrigger( "hide" );
					IngameMenuController.instance.HideNextButton();
					GoToNextLevel();
				}
			}
		}

		// conclusionDelay seconds after the flight to the last level ends, the tokens are filled
		// from the main save and the conclusion animation starts.
		if ( conclusionLaunched && conclusionTimer.GetElapsedTimeSecs() > conclusionDelay )
		{
			conclusionTokensManager.SetTokens( mainWorldsSave, PlayerPrefs.GetInt( "CurrentWorld" ) );
			conclusionAnimator.SetTrigger( "Start" );
			conclusionLaunched = false;
		}

		if ( isCameraMoving )
		{
			MoveCamera();
		}
	}

	void MoveCamera()
	{
		// At cameraSpeed 0.15 per second, a full flight from 0 to 1 lasts about 6.7 s.
		cameraMoveTime += cameraSpeed * Time.deltaTime;
		// SmoothStep eases the position in and out over the flight.
		cameraTransform.localPosition = Vector3.Lerp( startCameraPosition, targetCameraPosition, Mathf.SmoothStep( 0, 1, cameraMoveTime ) );

		// The yaw swings out to cameraSwingYaw over the first half and back over the second half, so the
		// camera ends at its initial angle.
		if ( cameraMoveTime <= 0.5 )
		{
			cameraCurrentEulerAngles.y = Mathf.Lerp( cameraInitialEulerAngles.y, cameraSwingYaw, Mathf.SmoothStep( 0, 1, cameraMoveTime * 2 ) );
		}
		else
		{
			cameraCurrentEulerAngles.y = Mathf.Lerp( cameraSwingYaw, cameraInitialEulerAngles.y, Mathf.SmoothStep( 0, 1, ( cameraMoveTime - 0.5f ) * 2 ) );
		}

		cameraTransform.localEulerAngles = cameraCurrentEulerAngles;
		// The stars receive the current yaw offset by 45 degrees.
		gameplayCameraManager.MoveBackgroundStars( cameraCurrentEulerAngles.y - 45 );

		// Lance le thème du monde final lors du vol de caméra
		if ( cameraMoveTime >= 0.6 )
		{
			if ( currentLevel == levels.Length - 1 && worldType == WorldType.Normal )
			{
				MusicManager.instance.WorldWrapped();
			}
		}

		// The level starts at 0.9, just before the camera settles. currentLevelStarted keeps this
		// to once per flight.
		if ( cameraMoveTime >= 0.9 && !currentLevelStarted )
		{
			currentLevelStarted = true;

			if ( currentGameplayManager )
			{
				currentGameplayManager.StartLevel();

				if ( OnLevelStart != null )
					OnLevelStart();
			}
		}

		if ( cameraMoveTime >= 1 )
		{
			// Ending the flight resumes the reflections paused in GoToNextLevel. Reaching the last
			// level arms the conclusion timer, and reaching level 1 hides the intro.
			cameraMoveTime = 0f;
			isCameraMoving = false;

			if ( WaterReflectionController.instance != null )
				WaterReflectionController.instance.OnResumeGame();

			if ( worldType == WorldType.Normal )
			{
				// Start conclusion 
				if ( currentLevel == ( levels.Length - 1 ) )
				{
					conclusionLaunched = true;
					conclusionTimer.Start();
				}
				else if ( currentLevel == 1 )
				{
					introAnimator.gameObject.SetActive( false );
				}
			}
		}
	}
	
	public void GoToNextLevel()
	{
		// At the last level nothing advances. The camera flies away instead, and Update leaves the
		// world 2.5 s later.
		if ( currentLevel < levels.Length - 1 )
		{
			currentLevel++;
			UpdateLevelTextField();
			// The manager switch comes before the flight, so RingCurrentPattern and the other
			// delegating calls already target the new level.
			UpdateCurrentGameplayManager();

			if ( WaterReflectionController.instance != null )
				WaterReflectionController.instance.OnPauseGame();

			currentLevelStarted = false;
			startCameraPosition = cameraTransform.localPosition;
			targetCameraPosition = cameraLocations[currentLevel];
			isCameraMoving = true;

			if ( specialRules != SpecialRules.Simon )
			{
				// Determines in which way the camera will spin during the camera move
				cameraSwingYaw = Vector3.Project( startCameraPosition, new Vector3( 1, 0, -1 ) ).x <= ( Vector3.Project( targetCameraPosition, new Vector3( 1, 0, -1 ) ).x ) ? ( cameraInitialEulerAngles.y - cameraAngularAmplitude ) : ( cameraInitialEulerAngles.y + cameraAngularAmplitude );

				cameraMoveTime = 0f;
				EnableLevel( currentLevel );
			}
			else
			{
				cameraSwingYaw = cameraInitialEulerAngles.y;
				// Simon flights skip the swing and the level switch. Starting at 0.75, the
				// position is already at SmoothStep 0.84 of the way, and the rest of the flight
				// takes about 1.7 s.
				cameraMoveTime = 0.75f;
			}

			// Conclusion
			if ( currentLevel == levels.Length - 1 && worldType == WorldType.Normal )
			{
				// Mise en route des particules de la conclusion
				GameObject[] conclusionParticles = GameObject.FindGameObjectsWithTag( "ConclusionElement" );
				// Every object tagged ConclusionElement needs a ParticleSystem component.
				foreach(GameObject cP in conclusionParticles )
				{
					cP.GetComponent<ParticleSystem>().Play();
				}

				conclusionAnimator.gameObject.SetActive( true );
			}


		}
		else
		{
			gameplayCameraManager.FlyAway();
			bonusWorldEndTimer.Start();
		}
	}

	void UpdateCurrentGameplayManager()
	{
		if ( specialRules == SpecialRules.Simon )
		{
			// In Simon worlds, one level object holds several GameplayManager components, indexed
			// by level. The current one is enabled and the previous one is disabled. That object
			// needs at least currentLevel + 1 of them.
			currentGameplayManager = ( levels[currentLevel].GetComponents<GameplayManager>() )[currentLevel];
			if ( currentLevel > 0 )
				( levels[currentLevel].GetComponents<GameplayManager>() )[currentLevel - 1].enabled = false;
			currentGameplayManager.enabled = true;
		}
		else
		{
			currentGameplayManager = ( levels[currentLevel].GetComponent<GameplayManager>() );
		}
	}

	void UpdateLevelTextField()
	{
		// Normal worlds show the raw index because level 0 is the intro. Other worlds number from
		// 1.
		if ( worldType == WorldType.Normal )
			currentLevelTextField.text = Translator.instance.GetTranslation_GameplayMenu_LevelText() + " " + ( currentLevel );
		else
			currentLevelTextField.text = Translator.instance.GetTranslation_GameplayMenu_LevelText() + " " + ( currentLevel + 1 );
	}

	public void OnOverlayOpened()
	{
		if ( currentLevel == 0 && worldType == WorldType.Normal )
			introAnimator.SetTrigger( "showText" );
	}

	/// <summary>
	/// First deactivates every level except currentLevel and the one before it, then activates the
	/// neighbours of level. Example with 5 levels and level 2: levels 1, 2 and 3 end active, and
	/// levels 0 and 4 end inactive.
	/// </summary>
	void EnableLevel( int level )
	{
		for ( int i = 0; i < levels.Length; i++ )
		{
			// We don't want to disable the previous level if it has not been enabled yet for it.
			// This is because SoundManager_NPCWithMovableItem is initializing the position of the NPC based on its level's position, and it needs to get it.
			// Also prevents a bug since at the first level, the previous will never be enabled anyway so it doesn't matter.
			if ( i != currentLevel && i != currentLevel - 1 )
				levels[i].SetActive( false );

			if ( level > 0 )
				levels[level - 1].SetActive( true );
			if ( level < levels.Length - 1 )
				levels[level + 1].SetActive( true );
		}
	}

	bool IsGameObjectInLevel( GameObject go, int level )
	{
		// Object is in current level
		if ( go.transform.IsChildOf( levels[level].transform ) )
			return true;

		// Object is in previous level (increasing level after a level has been completed?)
		if ( level != 0 )
		{
			if ( go.transform.IsChildOf( levels[level - 1].transform ) )
				return true;
		}
		// Object is in next level
		else if ( level != levels.Length )
		{
			if ( go.transform.IsChildOf( levels[level + 1].transform ) )
				return true;
		}

		return false;
	}

	public void RingCurrentPattern()
	{
		currentGameplayManager.RingPattern();
	}

	public int GetInitialLevel()
	{
		return initialLevel;
	}

	public bool IsConclusionNext()
	{
		// This is true on the second-to-last level of a normal world, so the next advance goes to
		// the conclusion.
		return ( currentLevel == ( levels.Length - 2 ) && worldType == WorldType.Normal );
	}

	public void WaitForNext()
	{
		// This arms the end-of-world tap that Update handles.
		IngameMenuController.instance.ShowNextButton();
		EndWorld = true;
	}

	public void SkipCurrentLevel()
	{
		currentGameplayManager.SkipLevel();
		IngameMenuController.instance.HideFirstLevel();
		BellsListManager.instance.ToggleBellsListVisibility( false );
	}

	public void ToggleMovableItemsColliders( bool b )
	{
		currentGameplayManager.ToggleMovableItemsColliders( b );
	} 

	public void QuitWorld()
	{
		// Returns to choice or bonus menu
		if ( worldType == WorldType.Normal )
			PlayerPrefs.SetInt( "showChoiceMenu", 1 );
		else if ( worldType == WorldType.Bonus )
			PlayerPrefs.SetInt( "showBonusMenu", 1 );

		MusicManager.instance.SilenceVolume( 1 );
	}

	public void SaveCurrentLevel( bool skipped )
	{
		// Determines save dimensions and current values
		if ( worldType == WorldType.Normal )
		{
			// Main worlds are numbered from 1, and level 0 is the intro, so both indices drop by
			// one. Example: world 3, level 5 writes cell [2,4]. A world of 0 saves nothing.
			if ( PlayerPrefs.GetInt( "CurrentWorld" ) > 0 )
			{
				// Ne sauvegarde pas s'il a déjà été réussi
				if ( mainWorldsSave[PlayerPrefs.GetInt( "CurrentWorld" ) - 1, currentLevel - 1] == 2 ) // si : indice level - 1, valeur 2 (succès)
					return;

				mainWorldsSave[PlayerPrefs.GetInt( "CurrentWorld" ) - 1, currentLevel - 1] = skipped ? 1 : 2;
				ES2.Save( mainWorldsSave, "save?tag=mainWorlds" );
			}
		}
		else if ( worldType == WorldType.Bonus )
		{
			// Bonus worlds and levels index the grid directly.
			if( bonusWorldsSave[PlayerPrefs.GetInt( "CurrentWorld" ) , currentLevel] == 2 ) // current world correspond aux IDs sauvegardés, pas besoin de diminuer la valeur
                return;

			bonusWorldsSave[PlayerPrefs.GetInt( "CurrentWorld" ), currentLevel] = skipped ? 1 : 2;
			ES2.Save( bonusWorldsSave, "save?tag=bonusWorlds" );
		}
	}

	public bool IsBlindRuleActive()
	{
		return ( specialRules == SpecialRules.Blind );
	}

	/// <summary>
	/// Returns the largest distance from t to any item of the current manager, or 0 when it has no
	/// items.
	/// </summary>
	public float GetFartherItemDistance( Transform t)
	{
		GameObject[] gameplayItems = currentGameplayManager.gameplayItems;
		float fartherItemDistance = 0;

		foreach( GameObject go in gameplayItems)
		{
			float currentItemDistance = Vector3.Distance( go.transform.position, t.position );
			if ( currentItemDistance > fartherItemDistance )
				fartherItemDistance = currentItemDistance;
		}

		return fartherItemDistance;
	}

	public int GetPassableItemsCount()
	{
		return currentGameplayManager.GetPassableItemsCount();
	}
}
