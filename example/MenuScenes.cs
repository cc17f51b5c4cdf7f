// The example host's menu scenes: "splash", "titre", "intro" and "credits", with the objects and fields their scripts look up.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MenuScenes
{
	// The world choice's pages: the introduction, then the eight main worlds.
	static readonly string[] WorldChoiceScenes = new[] { "intro" }.Concat(Scenes.MainWorlds).ToArray();

	#region Splash

	// The settings form: language, quality, reset, submit.
	public static void Splash()
	{
		// Cam tags every camera it makes as MainCamera, so this one is what Camera.main finds on
		// the splash.
		Cam("Camera", Vector3.back * 10);
		GameObject canvas = CanvasObj("Splash");
		SplashManager splash = Scenes.Add<SplashManager>(canvas);
		// The CanvasGroup sits on the same object as SplashManager, so it covers the whole form.
		splash.canvasGroup = Scenes.Add<CanvasGroup>(canvas);

		splash.languageButtons = Radio("Language", canvas.transform, "English", "French");
		splash.qualityButtons = Radio("Quality", canvas.transform, "Quality1", "Quality2", "Quality3");
		// Each quality button has exactly one Text child and the group has none, so the Texts come
		// in button order: 0 is Quality1 and 2 is Quality3. Another Text under the group or under
		// a button would shift these indexes.
		Text[] qualityTexts = splash.qualityButtons.GetComponentsInChildren<Text>();
		splash.qualityText1 = qualityTexts[0];
		splash.qualityText2 = qualityTexts[1];
		splash.qualityText3 = qualityTexts[2];
		splash.qualityLabel = Label("QualityLabel", canvas.transform);

		splash.resetToggle = Scenes.Add<Toggle>(Scenes.Ui("Reset", canvas.transform));
		splash.resetText = Label("ResetText", splash.resetToggle.transform);
		splash.submitText = Label("SubmitText", Scenes.Ui("Submit", canvas.transform).transform);
	}

	// A RadioGroup with one RadioButton (Image, child Text) per name, indexes from 0, the first selected.
	static RadioGroup Radio(string name, Transform parent, params string[] buttons)
	{
		RadioGroup group = Scenes.Add<RadioGroup>(Scenes.Ui(name, parent));
		for (int i = 0; i < buttons.Length; i++)
		{
			// Buttons are 100 units apart, so the third sits at x = 200.
			RadioButton button = Scenes.Add<RadioButton>(Scenes.Ui(buttons[i], group.transform, new Vector3(i * 100, 0, 0)));
			Scenes.Add<Image>(button.gameObject);
			button.radioGroup = group;
			button.index = i;
			// Only the button with index 0 starts selected.
			button.isSelected = i == 0;
			button.onSprite = Scenes.BlankSprite(name: "on");
			button.offSprite = Scenes.BlankSprite(name: "off");
			button.onColor = Color.white;
			button.offColor = Color.grey;
			button.buttonText = Label(buttons[i] + "Text", button.transform);
		}
		return group;
	}

	#endregion

	#region Title

	// Title camera and main menu, decorations, world choice, bonus menu, options.
	public static void Title()
	{
		Scenes.Obj<Translator>("Translator");
		Scenes.Obj<PersistenceManager>("PersistenceManager");
		Scenes.Obj<SettingsManager>("SettingsManager");
		TitleMusicController music = TitleMusic();

		Camera cam = Cam("Camera", new Vector3(0, 20, -10));
		OverlayController overlay = Scenes.Overlay(cam);
		TitleCameraController title = Scenes.Add<TitleCameraController>(cam.gameObject);
		// The start pose repeats the position given to Cam, so the glide starts without a jump.
		title.startPosition = new Vector3(0, 20, -10);
		title.startAngle = new Vector3(-30, 0, 0);
		title.endPosition = new Vector3(0, 0, -10);
		title.endAngle = Vector3.zero;
		// The glide ends near the music's drop (15.5 s), once the title and its decorations have faded in (from 5 s on).
		title.duration = 15f;
		// y = -12 is the height of both world images, so the choice view frames them.
		title.choicePosition = new Vector3(0, -12, -10);
		title.musique = music.titleTheme;

		TitleDecorations(title);

		GameObject canvas = CanvasObj("Canvas");
		title.menuAnimator = Anim("Menu", canvas.transform);
		title.optionsMenuAnimator = Anim("Options", canvas.transform);
		title.optionsPresentationMenuAnimator = Anim("OptionsPresentation", canvas.transform);
		title.bonusPresentationMenuAnimator = Anim("BonusPresentation", canvas.transform);
		WorldChoiceMenuController worldChoice = WorldChoice(canvas.transform, title, overlay);
		// The title camera shares the world choice's first image, so this must come after
		// WorldChoice, which creates it.
		title.worldChoiceAnimator = worldChoice.menuAnimator;
		title.worldImage = worldChoice.worldImage1;
		title.bonusMenuAnimator = BonusMenu(canvas.transform);
		Scenes.Obj<SwipeEventsTrigger>("Swipe");
	}

	// Six sources, in TitleMusicController's field order.
	static TitleMusicController TitleMusic()
	{
		TitleMusicController music = Scenes.Obj<TitleMusicController>("Music");
		// The order of these names must match the assignments below: index 4 is Click1 and index 5
		// is Click2.
		AudioSource[] sources = new[] { "TitleTheme", "Unlock", "Bell", "LaunchGame", "Click1", "Click2" }
			.Select(n => Scenes.Sound(n, music.transform)).ToArray();
		music.titleTheme = sources[0];
		music.unlockSE = sources[1];
		music.bellAudioSource = sources[2];
		music.launchGameAudioSource = sources[3];
		music.buttonClick1AudioSource = sources[4];
		music.buttonClick2AudioSource = sources[5];
		return music;
	}

	// Title sprites, Fugue with its blink, rings, clouds.
	static void TitleDecorations(TitleCameraController title)
	{
		title.spriteTitre = SpriteObj("Titre", null, new Vector3(0, 2, 0));
		title.spriteTitreDecors1 = SpriteObj("TitreDecors1", null, new Vector3(-3, 2, 0));
		title.spriteTitreDecors2 = SpriteObj("TitreDecors2", null, new Vector3(3, 2, 0));
		title.fugueAnimator = Scenes.Obj<Animator>("Fugue", null, new Vector3(0, -1, 0));
		Scenes.Add<TitleBlinkController>(title.fugueAnimator.gameObject);

		GameObject rings = Scenes.Obj("Anneaux");
		foreach (string ring in new[] { "tour", "anneau1", "anneau2", "anneau3" })
		{
			Scenes.Add<TitleRingController>(SpriteObj(ring, rings.transform, Vector3.zero).gameObject);
		}
		for (int i = 0; i < 2; i++)
		{
			// The two cloud groups are two units apart in height: Nuages1 is at (-10, 4, 5) and
			// Nuages2 at (-10, 6, 5).
			GameObject clouds = Scenes.Obj("Nuages" + (i + 1), null, new Vector3(-10, 4 + i * 2, 5));
			// The sprite is given its group's own position.
			SpriteObj("Nuage", clouds.transform, clouds.transform.position).sprite = Scenes.BlankSprite(20);
			Scenes.Add<TitleCloudController>(clouds);
		}
	}

	// The world choice canvas, its level buttons, lock and texts.
	static WorldChoiceMenuController WorldChoice(Transform canvas, TitleCameraController title, OverlayController overlay)
	{
		Animator animator = Anim("WorldChoice", canvas);
		Scenes.Add<CanvasGroup>(animator.gameObject);
		WorldChoiceMenuController menu = Scenes.Add<WorldChoiceMenuController>(animator.gameObject);
		Scenes.Add<WorldChoiceMenuEventsManager>(animator.gameObject).worldChoiceMenuController = menu;
		Transform t = animator.transform;

		menu.menuAnimator = animator;
		menu.cameraController = title;
		menu.transition = overlay;
		menu.lockAnimator = Anim("Lock", t);
		Scenes.Add<LockCanvasEventsManager>(menu.lockAnimator.gameObject).menuAnimator = animator;

		menu.worldNameText = Label("WorldName", t);
		menu.worldIndexText = Label("WorldIndex", t);
		menu.worldImage1 = SpriteObj("WorldImage1", null, new Vector3(0, -12, 0));
		menu.worldImage2 = SpriteObj("WorldImage2", null, new Vector3(0, -12, 0));
		// There is one sprite per page, nine in all, so worldsImages[i] pictures sceneNames[i];
		// both arrays must keep the same length.
		menu.worldsImages = Scenes.BlankSprites(WorldChoiceScenes.Length);
		// Index 0 is "intro", then the main worlds, the same order as Translator's world names.
		menu.sceneNames = WorldChoiceScenes;

		menu.startButton = Group("StartButton", t);
		menu.startButtonText = Label("StartButtonText", menu.startButton.transform);
		menu.returnButton = Group("ReturnButton", t);
		menu.leftArrowButton = Scenes.Add<Button>(Group("LeftArrow", t));
		menu.rightArrowButton = Scenes.Add<Button>(Group("RightArrow", t));

		menu.levelButtonsGroup = Group("LevelButtons", t);
		// There are ten buttons, Level1 to Level10, and each handler gets its 0-based index, 0 to
		// 9.
		menu.levelButtons = LevelButtons<LevelButtonEventsHandler>("Level", 10, menu.levelButtonsGroup.transform, (h, i) => h.levelIndex = i);
		menu.highlightTransform = (RectTransform)Scenes.Ui("Highlight", t).transform;
		menu.levelSpriteEmpty = Scenes.BlankSprite(name: "empty");
		menu.levelSpriteNext = Scenes.BlankSprite(name: "next");
		menu.levelSpriteDone = Scenes.BlankSprite(name: "done");
		menu.levelSpriteSkipped = Scenes.BlankSprite(name: "skipped");
		return menu;
	}

	// Level buttons named prefix1, prefix2...: Image, Button, EventTrigger and the handler given its index.
	static RectTransform[] LevelButtons<T>(string prefix, int count, Transform parent, System.Action<T, int> setIndex) where T : Component
	{
		RectTransform[] buttons = new RectTransform[count];
		for (int i = 0; i < count; i++)
		{
			// Names count from 1 and indexes from 0. Buttons are 60 units apart from the parent's
			// position, so the tenth is at +540.
			GameObject button = Scenes.Ui(prefix + (i + 1), parent, parent.position + new Vector3(i * 60, 0, 0));
			Scenes.Add<Image>(button);
			Scenes.Add<Button>(button);
			Scenes.Add<EventTrigger>(button);
			setIndex(Scenes.Add<T>(button), i);
			buttons[i] = (RectTransform)button.transform;
		}
		return buttons;
	}

	// The bonus menu (returned: its Animator): sixteen bonus worlds in a scroll, five level buttons.
	static Animator BonusMenu(Transform canvas)
	{
		Animator animator = Anim("BonusMenu", canvas);
		BonusMenuController menu = Scenes.Add<BonusMenuController>(animator.gameObject);
		Transform t = animator.transform;

		menu.bonusIndex = Label("BonusIndex", t);
		menu.bonusName = Label("BonusName", t);
		menu.titlePanel = Scenes.Ui("BonusTitlePanel", t);
		menu.validationCanvasAnimator = Anim("BonusValidation", t);
		menu.startButton = Scenes.Ui("BonusStartButton", menu.validationCanvasAnimator.transform);
		menu.startButtonText = Label("BonusStartButtonText", menu.startButton.transform);
		menu.fugue = Scenes.Add<Image>(Scenes.Ui("BonusFugue", t));

		menu.scrollableTransform = Scenes.Ui("BonusScroll", t).transform;
		menu.menuElements = new List<BonusLevelButton>();
		// Sixteen elements means two bonus worlds per main world (see BonusElement).
		for (int i = 0; i < 16; i++)
		{
			menu.menuElements.Add(BonusElement(i, menu.scrollableTransform));
		}
		// GetComponent finds the Image on Bonus16 itself, not those of its children.
		menu.lastElement = menu.menuElements.Last().GetComponent<Image>();

		GameObject levels = Group("BonusLevels", menu.validationCanvasAnimator.transform);
		BonusLevelButtonsController controller = Scenes.Add<BonusLevelButtonsController>(levels);
		controller.levelButtons = LevelButtons<BonusLevelButtonEventsHandler>("BonusLevel", 5, levels.transform, (h, i) => h.levelIndex = i);
		controller.highlightTransform = Scenes.Ui("BonusHighlight", levels.transform).transform;
		controller.levelSpriteEmpty = Scenes.BlankSprite(name: "empty");
		controller.levelSpriteNext = Scenes.BlankSprite(name: "next");
		controller.levelSpriteDone = Scenes.BlankSprite(name: "done");
		controller.levelSpriteSkipped = Scenes.BlankSprite(name: "skipped");
		return animator;
	}

	// One bonus world of the list, "Bonus1" to "Bonus16", two units apart downwards.
	static BonusLevelButton BonusElement(int index, Transform scroll)
	{
		// Index 15, Bonus16, sits at y = -30.
		GameObject go = Scenes.Ui("Bonus" + (index + 1), scroll, new Vector3(0, -2 * index, 0));
		Scenes.Add<Image>(go);
		BonusLevelButton button = Scenes.Add<BonusLevelButton>(go);
		button.worldIcon = Scenes.Add<Image>(Scenes.Ui(go.name + "Icon", go.transform));
		button.lockIcon = Scenes.Add<Image>(Scenes.Ui(go.name + "Lock", go.transform));
		button.checkMark = Scenes.Add<Image>(Scenes.Ui(go.name + "Check", go.transform));
		button.newIcon = Scenes.Add<Image>(Scenes.Ui(go.name + "New", go.transform));
		// The check mark and the new icon start hidden, while the lock and the world icon stay
		// shown.
		button.checkMark.gameObject.SetActive(false);
		button.newIcon.gameObject.SetActive(false);
		button.finishedPS = Scenes.Obj<ParticleSystem>(go.name + "Finished", go.transform);
		button.title = Label(go.name + "Title", go.transform);
		// index / 2 picks the main world and index % 2 + 1 the bonus number, so index 5 gives the
		// third main world, bonus 2. Sixteen elements need at least eight main worlds.
		button.title.text = Scenes.MainWorlds[index / 2] + " bonus " + (index % 2 + 1);
		// Three values give keys at 0, 0.5 and 1, so this curve rises to 0.2 midway and falls
		// back.
		button.animationCurve = Curve(0, 0.2f, 0);
		button.newIconXAnimationCurve = Curve(0, 1, 0);
		button.newIconYAnimationCurve = Curve(1, 0, 1);
		return button;
	}

	#endregion

	#region Intro

	// The picture story: two scrolled cameras, the despair material, the texts, the sprites, the bell button to "rives".
	public static void Intro()
	{
		Scenes.Obj<SettingsManager>("SettingsManager");
		MusicManager music = Scenes.Obj<MusicManager>("MusicManager");
		music.music = Scenes.Sound("IntroMusic", music.transform);
		music.playOnStart = false;
		// An empty array, not null, stands for no extra sounds.
		music.sounds = new AudioSource[0];

		Camera main = Cam("Camera", new Vector3(0, 0, -10));
		OverlayController overlay = Scenes.Overlay(main);
		Camera back = Cam("BackgroundCamera", new Vector3(0, 0, -10));
		// Cam tagged this camera MainCamera too; untagging it leaves the main camera as the only
		// one Camera.main can pick.
		back.tag = "Untagged";

		GameObject canvas = CanvasObj("Canvas");
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1024, 768);
		ScrollController scroll = Scenes.Add<ScrollController>(Scenes.Ui("Scroll", canvas.transform));
		// The scroll covers 1000 units of height, from y = 100 to y = -900, at the z = 963 plane
		// where the pictures, stars and grass are placed.
		scroll.cameraHighestPosition = new Vector3(0, 100, 963);
		scroll.cameraLowestPosition = new Vector3(0, -900, 963);
		// Element 0 is the main camera's controller and element 1 the background camera's.
		Scenes.Set(scroll, "cameraController", new[] { main, back }.Select(c => Scenes.Add<IntroCameraController>(c.gameObject)).ToArray());
		Scenes.Set(scroll, "despairMaterial", Scenes.BlankMaterial());
		Scenes.Set(scroll, "scrollPanelTransform", (RectTransform)Scenes.Ui("ScrollPanel", scroll.transform).transform);
		Scenes.Set(scroll, "instructionsAnimator", Anim("Instructions", canvas.transform));
		Scenes.Set(scroll, "firstTextCanvasGroup", Group("FirstText", canvas.transform).GetComponent<CanvasGroup>());

		// The moon sits nearer, at z = 500, while its reference point is on the pictures' plane at
		// z = 963 with the same x and y.
		IntroDepthCorrection depth = Scenes.Obj<IntroDepthCorrection>("Lune", null, new Vector3(0, 50, 500));
		depth.referencePoint = Scenes.Obj("LunePoint", null, new Vector3(0, 50, 963)).transform;
		depth.camera = main;
		for (int i = 0; i < 3; i++)
		{
			// Stars are at x = -40, 0 and 40; pictures at y = 0, -300 and -600; grass at x = 0, 30
			// and 60 with y = -850.
			SpriteRenderer star = SpriteObj("Etoile" + (i + 1), null, new Vector3(i * 40 - 40, 80, 963));
			IntroSpriteAlphaAnimation twinkle = Scenes.Add<IntroSpriteAlphaAnimation>(star.gameObject);
			Scenes.Set(twinkle, "color1", Color.white);
			Scenes.Set(twinkle, "color2", Color.clear);
			Scenes.Add<IntroSpriteRotationAnimation>(SpriteObj("Tableau" + (i + 1), null, new Vector3(0, -300 * i, 963)).gameObject);
			Scenes.Set(Scenes.Add<IntroWindTarget>(SpriteObj("Herbe" + (i + 1), null, new Vector3(i * 30, -850, 963)).gameObject), "rotationCurve", Curve(0, 1));
		}

		BellButtonEvents bell = Scenes.Add<BellButtonEvents>(Scenes.Ui("BellButton", canvas.transform));
		bell.soundEffectSource = Scenes.Sound("BellSound", bell.transform);
		bell.circleSprite = Scenes.Add<Image>(Scenes.Ui("BellCircle", bell.transform));
		// Over the curves' [0, 1] the circle fades from 1 to 0 while it grows from scale 1 to 2.
		bell.circleOpacityAnimation = Curve(1, 0);
		bell.circleScaleAnimation = Curve(1, 2);
		bell.overlayController = overlay;
		bell.sceneToLoad = "rives";
	}

	#endregion

	public static void Credits()
	{
	}

	#region Small helpers

	static Camera Cam(string name, Vector3 position)
	{
		// Every camera is tagged MainCamera; where a scene has two, Intro untags the second.
		return Scenes.Obj<Camera>(name, null, position, "MainCamera");
	}

	static GameObject CanvasObj(string name)
	{
		GameObject canvas = Scenes.Ui(name);
		Scenes.Add<Canvas>(canvas);
		return canvas;
	}

	static Text Label(string name, Transform parent)
	{
		return Scenes.Add<Text>(Scenes.Ui(name, parent));
	}

	static Animator Anim(string name, Transform parent)
	{
		return Scenes.Add<Animator>(Scenes.Ui(name, parent));
	}

	// A UI object with a CanvasGroup.
	static GameObject Group(string name, Transform parent)
	{
		GameObject go = Scenes.Ui(name, parent);
		Scenes.Add<CanvasGroup>(go);
		return go;
	}

	static SpriteRenderer SpriteObj(string name, Transform parent, Vector3 position)
	{
		SpriteRenderer sr = Scenes.Obj<SpriteRenderer>(name, parent, position);
		sr.sprite = Scenes.BlankSprite();
		return sr;
	}

	// A curve through the values, evenly spaced over [0, 1].
	static AnimationCurve Curve(params float[] values)
	{
		// Keys sit at i / (n - 1), so at least two values are needed. For example, Curve(0, 0.2f,
		// 0) gives the keys (0, 0), (0.5, 0.2) and (1, 0).
		return new AnimationCurve(values.Select((v, i) => new Keyframe(i / (float)(values.Length - 1), v)).ToArray());
	}

	#endregion
}
