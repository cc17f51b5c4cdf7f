/*
 * Runs the title-screen camera. On a normal start, it moves and turns the camera from
 * startPosition/startAngle to endPosition/endAngle over `duration` seconds while the title and
 * decor sprites fade in, and it shows the menu when the player clicks or taps, or when the music
 * passes musicDropTime. The public Goto methods, called from other scripts, reset the shared
 * progress value t to 0 and set a new start/target position and colour pair. The same Update loop
 * then moves the camera toward choicePosition or back to endPosition, tinting the rings and
 * sprites as it goes. PlayerPrefs keys read in Start make the first Update jump straight into the
 * world-choice or bonus menu. The field of view is recomputed whenever the screen size changes.
 */
using UnityEngine;


public class TitleCameraController : MonoBehaviour {
	public float duration = 5.0f;
	public float titreShowtime = 5.0f;
	public float decorsShowtime = 5.0f;
	public float titreShowSpeed = 0.5f;
	public float decorsShowSpeed = 0.5f;
	public float choiceCameraDuration = 2.0f;

	[Header("Objects")]
	public Animator menuAnimator;
	public Animator worldChoiceAnimator;
	public Animator optionsMenuAnimator;
	public Animator optionsPresentationMenuAnimator;
	public Animator bonusMenuAnimator;
	public Animator bonusPresentationMenuAnimator;
    public Animator fugueAnimator;
	public AudioSource musique;
	public SpriteRenderer worldImage;

	[Header("Titre")]
	public Vector3 startPosition;
	public Vector3 endPosition;
	public Vector3 startAngle;
	public Vector3 endAngle;

	[Header("Sprites")]
	public SpriteRenderer spriteTitre;
	public SpriteRenderer spriteTitreDecors1;
	public SpriteRenderer spriteTitreDecors2;
	public SpriteRenderer spriteFugue;

	[Header("Choix monde")]
	public Vector3 choicePosition;

	/// <summary>
	/// eventsTimer is started in Start. The fade-in delays are measured against it, and while it
	/// runs, Update can fire the menu once at the music drop. quitTimer is started by QuitApp, and
	/// Update quits more than one second later.
	/// </summary>
	Timer eventsTimer = new Timer();
	Timer quitTimer = new Timer();

	Vector2 screenSize;
	float screenRatio;
	float initialSize;

	/// <summary>
	/// Progress of the current camera move, from 0 to 1. Each Goto method resets it to 0, and
	/// Update adds deltaTime/duration each frame and clamps it at 1. For example, with duration 5
	/// at 60 fps, each frame adds about 0.0033.
	/// </summary>
	float t = 0.0f;
	Vector3 initialPosition;
	Vector3 currentPosition;
	Vector3 targetPosition;
	Vector3 currentAngle;

	bool showTitre = false;
	bool showDecors = false;
	bool menuShown = false;

	Color ringsInitialColor;
	Color ringsTargetColor;
	Color spritesInitialColor;
	Color spritesTargetColor;
	SpriteRenderer[] rings;

	/// <summary>
	/// Seconds into the music after which the menu is shown, unless the player has already skipped
	/// the intro.
	/// </summary>
	float musicDropTime = 15.5f;

	bool startOnWorldChoice;
	bool startOnBonusMenu;

	WorldChoiceMenuController worldChoiceMenuController;

	/// <summary>
	/// Set in Start when a PlayerPrefs key asks to open a menu directly. The first Update acts on
	/// it once and then clears it.
	/// </summary>
	bool gotoChoicePositionFlag = false;

	MenuState currentMenuState = MenuState.Title;
	MenuState prevMenuState = MenuState.Title;
	enum MenuState{
		None,
		Title,
		WorldChoice,
		Bonus,
		Options
	}

	void Start () {
		SetScreenSize ();
		// The absolute z of choicePosition serves as the camera distance in the field-of-view
		// formula.
		OnResolutionChanges (Mathf.Abs (choicePosition.z));

		// Each key is deleted once read, so the direct jump happens only on the scene load right
		// after the key was set.
		if (PlayerPrefs.HasKey ("showChoiceMenu")) {
			startOnWorldChoice = true;
			PlayerPrefs.DeleteKey ("showChoiceMenu");
		} else {
			startOnWorldChoice = false;
		}
		if (PlayerPrefs.HasKey ("showBonusMenu")) {
			startOnBonusMenu = true;
			PlayerPrefs.DeleteKey ("showBonusMenu");
		} else {
			startOnBonusMenu = false;
		}

		// Title and decor sprites start fully transparent. Update fades them in once their delays
		// have passed.
		spriteTitre.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		spriteTitreDecors1.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		spriteTitreDecors2.color = new Color (1.0f, 1.0f, 1.0f, 0.0f);

		eventsTimer.Start ();
		musique.Play ();

		rings = GameObject.Find ("Anneaux").GetComponentsInChildren<SpriteRenderer> ();

		// Only a normal start sets the start pose and the intro path. Otherwise the first Update
		// picks the path through a Goto method. If both keys were set, the world choice wins.
		if (!startOnWorldChoice && !startOnBonusMenu) {
			transform.position = startPosition;
			transform.localEulerAngles = startAngle;

			targetPosition = endPosition;
			initialPosition = startPosition;
		} else {
			gotoChoicePositionFlag = true;
		}
	}

	void Update () {
		if (gotoChoicePositionFlag) {
			if (startOnWorldChoice) {
				GotoChoicePosition();
				worldChoiceAnimator.SetTrigger ("Show");
				UpdateWorldImage ();
				UpdateImagesColors ();
			} else {
				GotoBonusPosition ();
				bonusMenuAnimator.SetTrigger ("Show");
			}
			gotoChoicePositionFlag = false;
			// Clears the Hide trigger that the Goto method just set on the title menu. The
			// transparent spritesInitialColor makes the sprite lerp run from transparent to
			// transparent, so the title stays hidden. menuShown stops clicks from calling GotoEnd.
			menuAnimator.ResetTrigger ("Hide");
			t = 0.0f;
			spritesInitialColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);
			eventsTimer.Stop ();
			menuShown = true;
		}

		// Recompute the field of view when the window size differs from the last stored size.
		if (screenSize.x != Screen.width || screenSize.y != Screen.height) {
			SetScreenSize ();
			OnResolutionChanges (Mathf.Abs (choicePosition.z));
		}

		if (t < 1.0f) {
			// && binds tighter than ||, so this reads as (touch began) or (mouse pressed).
			// Skipping works only while the menu is not yet shown.
			if (Input.touchCount > 0 && Input.GetTouch (0).phase == TouchPhase.Began || Input.GetMouseButtonDown (0)) {
				if (!menuShown) {
					GotoEnd ();
				}
			}

			t += Time.deltaTime / duration;
			if (t > 1.0f) {
				t = 1.0f;
			}

			// During the intro, the first half of the move is linear and the rest uses SmoothStep.
			// Both give 0.5 at t = 0.5, so there is no jump at the switch. At t = 0.75, SmoothStep
			// gives 0.84375. Menu moves use SmoothStep throughout.
			float f = (t > 0.5 || menuShown) ? Mathf.SmoothStep (0.0f, 1.0f, t) : t;
			currentPosition = Vector3.Lerp (initialPosition, targetPosition, f);
			// The angle is interpolated only during the intro. Menu moves reuse the last
			// currentAngle.
			if (!menuShown) {
				currentAngle = Vector3.Lerp (startAngle, endAngle, f);
			}

			if (menuShown) {
				UpdateImagesColors ();
				UpdateWorldImage ();
			}

			transform.position = currentPosition;
			transform.localEulerAngles = currentAngle;		

			if (showTitre) {
				// Alpha rises by titreShowSpeed per second until it passes 1. With speed 0.5, that
				// takes about 2 seconds. These fades run only while t < 1.
				float alpha = spriteTitre.color.a > 1.0f ? 1.0f : spriteTitre.color.a + titreShowSpeed * Time.deltaTime;
				spriteTitre.color = new Color (1.0f, 1.0f, 1.0f, alpha);
			} else if (eventsTimer.GetElapsedTimeSecs () > titreShowtime) {
				showTitre = true;
			}

			if (showDecors) {
				float alpha = spriteTitreDecors1.color.a > 1.0f ? 1.0f : spriteTitreDecors1.color.a + decorsShowSpeed * Time.deltaTime;
				spriteTitreDecors1.color = new Color (1.0f, 1.0f, 1.0f, alpha);
				spriteTitreDecors2.color = new Color (1.0f, 1.0f, 1.0f, alpha);
			} else if (eventsTimer.GetElapsedTimeSecs () > decorsShowtime) {
				showDecors = true;
			}

			// An exact comparison works here because t was clamped to exactly 1 above.
			if (t == 1.0f) {
				menuShown = true;
			}				
		}

		// Fires once, because the timer is stopped right after, and is skipped when the scene
		// started on the world choice.
		if (musique.time > musicDropTime && eventsTimer.running && !startOnWorldChoice) {
			FlashMenu ();
			eventsTimer.Stop ();
		}		

		if (quitTimer.running && quitTimer.GetElapsedTimeSecs() > 1) {			
			Application.Quit ();
		}
	}


	/// <summary>
	/// Setting t to 1 makes the rest of this frame's Update place the camera at endPosition with
	/// the final angle and then set menuShown.
	/// </summary>
	void GotoEnd() {
		t = 1.0f;
		spriteTitre.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		spriteTitreDecors1.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		spriteTitreDecors2.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		FlashMenu ();
		eventsTimer.Stop ();
	}

	void FlashMenu() {
		menuAnimator.SetTrigger ("Show");
	}

	/// <summary>
	/// Rings follow t, except the one named "tour". The sprites use t*2, and Color.Lerp clamps, so
	/// they finish halfway through the move. For example, t = 0.25 gives 0.5.
	/// </summary>
	void UpdateImagesColors() {
		foreach (SpriteRenderer sr in rings) {
			if (sr.gameObject.name != "tour") {
				sr.color = Color.Lerp (ringsInitialColor, ringsTargetColor, t);
			}
		}
		spriteTitreDecors1.color = Color.Lerp (spritesInitialColor, spritesTargetColor, t * 2.0f);
		spriteTitreDecors2.color = Color.Lerp (spritesInitialColor, spritesTargetColor, t * 2.0f);
		spriteTitre.color = Color.Lerp (spritesInitialColor, spritesTargetColor, t * 2.0f);
	}

	/// <summary>
	/// Acts only on moves between the title and the world choice. The image goes from
	/// spritesTargetColor to opaque white when the scene started on the world choice, and otherwise
	/// to spritesInitialColor. In both cases it arrives at t = 0.5.
	/// </summary>
	void UpdateWorldImage() {
		if ((currentMenuState == MenuState.Title && prevMenuState == MenuState.WorldChoice) || 
			(currentMenuState == MenuState.WorldChoice && prevMenuState == MenuState.Title)) {
			if (startOnWorldChoice) {
				worldImage.color = Color.Lerp (spritesTargetColor, new Color (1.0f, 1.0f, 1.0f, 1.0f), t * 2.0f);
			} else {
				worldImage.color = Color.Lerp (spritesTargetColor, spritesInitialColor, t * 2.0f);
			}
		}
	}

	/// <summary>
	/// Needs SetWorldChoiceMenuController to have been called first. It moves the camera from
	/// endPosition to choicePosition, darkens the rings to 0.3 grey and fades the sprites out.
	/// Overwriting duration means later moves also take choiceCameraDuration.
	/// </summary>
	public void GotoChoicePosition() {
		prevMenuState = currentMenuState;
		currentMenuState = MenuState.WorldChoice;
		ringsInitialColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		ringsTargetColor = new Color (0.3f, 0.3f, 0.3f, 1.0f);
		spritesInitialColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		spritesTargetColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);

		initialPosition = endPosition;
		targetPosition = choicePosition;
		duration = choiceCameraDuration;
		t = 0.0f;
        fugueAnimator.SetBool("IsShown", false);
		menuAnimator.SetTrigger ("Hide");

		worldChoiceAnimator.GetComponent<CanvasGroup> ().interactable = true;
		worldChoiceMenuController.OnWorldSelectionChange ();
		if (startOnWorldChoice) {
			worldChoiceMenuController.OnMenuEnter (true);
		} else {
			worldChoiceMenuController.OnMenuEnter (false);
		}
		worldChoiceMenuController.UpdateStartButton(-1);
		worldChoiceMenuController.UpdateTitles ();
	}

	/// <summary>
	/// Same camera move and colours as GotoChoicePosition, but it shows the options menus and does
	/// not use the world-choice controller.
	/// </summary>
	public void GotoOptionsPosition() {
		prevMenuState = currentMenuState;
		currentMenuState = MenuState.Options;
		ringsInitialColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		ringsTargetColor = new Color (0.3f, 0.3f, 0.3f, 1.0f);
		spritesInitialColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		spritesTargetColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);

		initialPosition = endPosition;
		targetPosition = choicePosition;
		duration = choiceCameraDuration;
		t = 0.0f;
        fugueAnimator.SetBool("IsShown", false);
        menuAnimator.SetTrigger ("Hide");
		optionsMenuAnimator.SetTrigger ("Show");
		optionsPresentationMenuAnimator.SetTrigger ("Show");
	}

	public void GotoBonusPosition() {
		prevMenuState = currentMenuState;
		currentMenuState = MenuState.Bonus;
		ringsInitialColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		ringsTargetColor = new Color (0.3f, 0.3f, 0.3f, 1.0f);
		spritesInitialColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		spritesTargetColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);

		initialPosition = endPosition;
		targetPosition = choicePosition;
		duration = choiceCameraDuration;
		t = 0.0f;
        fugueAnimator.SetBool("IsShown", false);
		menuAnimator.SetTrigger ("Hide");
		bonusMenuAnimator.SetTrigger ("Show");
		bonusPresentationMenuAnimator.SetTrigger ("Show");
		BonusMenuController.instance.OnMenuEnter ();
	}

	/// <summary>
	/// Reverse move from choicePosition to endPosition. Rings go from 0.35 grey to white while the
	/// sprites fade back in. Clearing the start flags lets UpdateWorldImage take its fade-out
	/// branch and re-enables the music-drop check.
	/// </summary>
	public void GotoMenuPositionFromOptions() {		
		prevMenuState = currentMenuState;
		currentMenuState = MenuState.Title;
		startOnWorldChoice = false;
		startOnBonusMenu = false;

		transform.localEulerAngles = endAngle;
		ringsInitialColor = new Color (0.35f, 0.35f, 0.35f, 1.0f);
		ringsTargetColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		spritesInitialColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		spritesTargetColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);

		initialPosition = choicePosition;
		targetPosition = endPosition;
		t = 0.0f;

		menuAnimator.SetTrigger ("Show again");
		fugueAnimator.SetBool("IsShown", true);
		optionsMenuAnimator.SetTrigger ("Hide");
		optionsPresentationMenuAnimator.SetTrigger ("Hide");
	}

	/// <summary>
	/// Same return move as GotoMenuPositionFromOptions. It also makes the world-choice menu
	/// non-interactive and turns its Shine flag off, instead of hiding the options menus.
	/// </summary>
	public void GotoMenuPosition() {		
		prevMenuState = currentMenuState;
		currentMenuState = MenuState.Title;
		startOnWorldChoice = false;
		startOnBonusMenu = false;

		transform.localEulerAngles = endAngle;
		ringsInitialColor = new Color (0.35f, 0.35f, 0.35f, 1.0f);
		ringsTargetColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		spritesInitialColor = new Color (1.0f, 1.0f, 1.0f, 0.0f);
		spritesTargetColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);

		initialPosition = choicePosition;
		targetPosition = endPosition;
		t = 0.0f;

        worldChoiceAnimator.GetComponent<CanvasGroup>().interactable = false;
		menuAnimator.SetTrigger ("Show again");
		fugueAnimator.SetBool("IsShown", true);

		worldChoiceAnimator.SetBool ("Shine", false);
	}

	void SetScreenSize() {
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		// Width divided by height. For example, 1920×1080 gives about 1.778.
		screenRatio = screenSize.x / screenSize.y;
	}
	void OnResolutionChanges(float currentDistance) {
		float targetSize;
		targetSize = 10.5f;
		// Vertical field of view at which a width of targetSize units fills the screen at
		// currentDistance. For example, with ratio 1.778 and distance 10, the visible height is
		// 5.906, atan(0.2953) is about 16.45°, and the result is about 32.9°.
		GetComponent<Camera>().fieldOfView = 2 * Mathf.Atan(targetSize / screenRatio * 0.5f / currentDistance) * Mathf.Rad2Deg;
	}

	public void SetWorldChoiceMenuController(WorldChoiceMenuController controller) {
		worldChoiceMenuController = controller;
	}

	/// <summary>
	/// quitTimer leaves about a second for the menu's Hide animation before Update calls
	/// Application.Quit.
	/// </summary>
	public void QuitApp() {
		OverlayController.instance.Close();
		menuAnimator.SetTrigger ("Hide");
		quitTimer.Start ();
	}
}
