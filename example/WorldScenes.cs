// The example host's worlds: the eight main worlds and the sixteen bonus worlds, built by one builder from level
// layouts (floor, Fugue, items, pattern), with the managers, the camera rig, the canvas; WorldAmbience adds the rest.
// The camera looks down at the current level's centre from 60 degrees above the floor, 64 pixels a unit across the
// view: the level's centre is at screen pixel (512, 384), tile (x, z) of a layout at (512 + 64 x, 384 + 55.4 z)
// (64 sin 60°), and a point h above the floor 32 h pixels higher (64 cos 60°).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class WorldScenes
{
	// An item of a level, on tile (x, z) from the level's centre. The bells come first: bell n of the pattern is the
	// n-th item.
	public class ItemLayout
	{
		public GameplayItem.Type type = GameplayItem.Type.Cloche;
		public int x, z;
		public bool movable, ice;
		public MovingItem.Direction[] patrol;
	}

	// A level of play: a floor of tiles from (left, bottom) to (right, top), Fugue's tile, the items, the pattern.
	public class LevelLayout
	{
		public int left, right, bottom, top;
		public int fugueX, fugueZ;
		public string pattern;
		public ItemLayout[] items;
	}

	const float ItemHeight = 0.77f;
	// Far enough apart that a wave coming in from outside (the farthest item plus 3) never meets a neighbour's items.
	const float LevelSpacing = 40f;

	static readonly Color[] BellColors = { new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.6f, 0.9f), new Color(0.95f, 0.8f, 0.3f), new Color(0.5f, 0.8f, 0.4f) };

	// Ten levels of play a main world and five a bonus world, as the save holds.
	public static void Build(string sceneName)
	{
		if (sceneName.StartsWith("abysses_bonus_"))
		{
			// One board, its patterns in turn: the movable bell 2 brought before bell 1 gives "213", past bell 3's loop
			// "132", between them "123".
			BuildWorld(WorldManager.WorldType.Bonus, WorldManager.SpecialRules.Simon, new[] { "123", "213", "132", "213", "123" }.Select(p => FirstLevel(p)).ToArray());
			return;
		}
		if (sceneName.Contains("_bonus_"))
		{
			BuildWorld(WorldManager.WorldType.Bonus, WorldManager.SpecialRules.None, Levels(5, FirstLevel("123")));
			return;
		}
		switch (sceneName)
		{
			case "temple":
				BuildWorld(WorldManager.WorldType.Normal, WorldManager.SpecialRules.Blind, Levels(10, FirstLevel("123"), SecondLevel("1213")));
				break;
			case "36e dessous":
				// The wave comes in from outside: the farthest bell rings first.
				BuildWorld(WorldManager.WorldType.Normal, WorldManager.SpecialRules.Exterior, Levels(10, FirstLevel("321"), SecondLevelExterior("13")));
				break;
			case "choco":
				BuildWorld(WorldManager.WorldType.Normal, WorldManager.SpecialRules.Chords, Levels(10, FirstLevel("(12)3", true), SecondLevel("1213")));
				break;
			default:
				// "rives", "abysses", "hiver", "etoiles", "crepuscule".
				BuildWorld(WorldManager.WorldType.Normal, WorldManager.SpecialRules.None, Levels(10, FirstLevel("123"), SecondLevel("1213")));
				break;
		}
	}

	// The layouts in turn: level i plays layout i mod their count.
	static LevelLayout[] Levels(int count, params LevelLayout[] layouts)
	{
		return Enumerable.Range(0, count).Select(i => layouts[i % layouts.Length]).ToArray();
	}

	// Fugue at (-3, 0); bell 1 fixed at (-1, 0), bell 2 movable at (0, 1) (with chord, at (-3, 2), as far as bell 1),
	// bell 3 patrolling a square from (2, -1), farther than the others all along.
	public static LevelLayout FirstLevel(string pattern, bool chord = false)
	{
		return new LevelLayout
		{
			left = -3, right = 3, bottom = -2, top = 2, fugueX = -3, fugueZ = 0, pattern = pattern,
			items = new[]
			{
				new ItemLayout { x = -1, z = 0 },
				new ItemLayout { x = chord ? -3 : 0, z = chord ? 2 : 1, movable = true },
				new ItemLayout { x = 2, z = -1, patrol = Square },
			}
		};
	}

	// Fugue's wave rings bell 1, thaws bell 2 and stops on the statue; the statue's wave rings bells 2 and 1, is
	// silenced, passes bell 3, comes back from the reflector and rings bell 3: "1213". The clone's wave stops at once
	// on the sourdine; bell 4 patrols out of every wave's reach.
	public static LevelLayout SecondLevel(string pattern)
	{
		return new LevelLayout
		{
			left = -4, right = 4, bottom = -4, top = 5, fugueX = -3, fugueZ = 0, pattern = pattern,
			items = new[]
			{
				new ItemLayout { x = -2, z = 0, movable = true },
				new ItemLayout { x = -1, z = -1, ice = true },
				new ItemLayout { x = 3, z = 0 },
				new ItemLayout { x = -4, z = 4, patrol = Square },
				new ItemLayout { type = GameplayItem.Type.Silencieux, x = 2, z = 1 },
				new ItemLayout { type = GameplayItem.Type.Reflecteur, x = 4, z = 0 },
				new ItemLayout { type = GameplayItem.Type.Sourdine, x = 4, z = -3 },
				new ItemLayout { type = GameplayItem.Type.Statue, x = 0, z = 0 },
				new ItemLayout { type = GameplayItem.Type.Clone, x = 4, z = -4 },
			}
		};
	}

	// For the wave that comes in from outside: it meets the silencer first, passes everything silenced down to the
	// reflector by Fugue, goes back out ringing bell 1, thawing bell 2, ringing bell 3, and stops on the statue: "13".
	// The statue's and the clone's waves come in from outside too and stop at once on the sourdine, the farthest
	// item from both; bell 4 patrols where only the silenced wave passes.
	public static LevelLayout SecondLevelExterior(string pattern)
	{
		return new LevelLayout
		{
			left = -6, right = 5, bottom = -4, top = 5, fugueX = -2, fugueZ = -1, pattern = pattern,
			items = new[]
			{
				new ItemLayout { x = 0, z = -1, movable = true },
				new ItemLayout { x = 0, z = 1, ice = true },
				new ItemLayout { x = 1, z = -2 },
				new ItemLayout { x = 3, z = -4, patrol = Square },
				new ItemLayout { type = GameplayItem.Type.Silencieux, x = 2, z = 5 },
				new ItemLayout { type = GameplayItem.Type.Reflecteur, x = -1, z = -1 },
				new ItemLayout { type = GameplayItem.Type.Sourdine, x = 5, z = -1 },
				new ItemLayout { type = GameplayItem.Type.Statue, x = -6, z = -1 },
				new ItemLayout { type = GameplayItem.Type.Clone, x = -5, z = -1 },
			}
		};
	}

	static readonly MovingItem.Direction[] Square = { MovingItem.Direction.up, MovingItem.Direction.left, MovingItem.Direction.down, MovingItem.Direction.right };

	// A world of the given levels of play. A Normal world adds level 0 (the intro) and the conclusion level; under the
	// Simon rule (a bonus world's) every level is one board, with a GameplayManager per level (the first layout's
	// board, each layout's pattern). Called while a scene is built (Host.SceneLoader), as Build is.
	public static void BuildWorld(WorldManager.WorldType type, WorldManager.SpecialRules rule, params LevelLayout[] plays)
	{
		bool normal = type == WorldManager.WorldType.Normal;

		// First, as TerrainManager's Awake reads the WorldManager's levels.
		WorldManager world = Scenes.Obj<WorldManager>("WorldManager");
		world.worldType = type;
		world.specialRules = rule;
		world.movableIconsColor = Color.white;
		world.movableIconsBackgroundColor = new Color(0f, 0f, 0f, 0.5f);
		Scenes.Add<PauseManager>(world.gameObject);
		Scenes.Add<TerrainManager>(world.gameObject);
		Scenes.Add<SettingsManager>(world.gameObject);
		Scenes.Add<Translator>(world.gameObject);

		Music();
		CameraRig();
		BellsListManager bellsList = Canvas(world, normal, plays.Length);

		int first = normal ? 1 : 0;
		int count = plays.Length + (normal ? 2 : 0);
		world.levels = new GameObject[count];
		world.cameraLocations = new Vector3[count];
		for (int i = 0; i < count; i++)
			world.cameraLocations[i] = new Vector3(rule == WorldManager.SpecialRules.Simon ? LevelSpacing : (i + 1 - first) * LevelSpacing, 0f, 0f);

		if (rule == WorldManager.SpecialRules.Simon)
		{
			GameObject board = Level("Niveau 1", world.cameraLocations[0], plays[0], plays.Select(p => p.pattern).ToArray(), bellsList);
			for (int i = 0; i < count; i++)
				world.levels[i] = board;
		}
		else
		{
			if (normal)
				world.levels[0] = Scenes.Obj("Niveau 0", null, world.cameraLocations[0]);
			for (int i = 0; i < plays.Length; i++)
				world.levels[first + i] = Level("Niveau " + (i + 1), world.cameraLocations[first + i], plays[i], new[] { plays[i].pattern }, bellsList);
			if (normal)
				world.levels[count - 1] = Scenes.Obj("Niveau " + (count - 1), null, world.cameraLocations[count - 1]);
		}

		if (normal)
		{
			// The first level's tutorial tip asks for the wave.
			InfobulleController tip = Scenes.Add<InfobulleController>(world.levels[first]);
			tip.infobulle = Scenes.Obj("Infobulle", world.levels[first].transform);
			tip.action = InfobulleController.Action.LaunchWave;
			ConclusionScenery(world.levels[count - 1].transform);
			WorldAmbience.Build(world.levels[first].transform, world.levels[first + 1].transform);
		}
	}

	// A level of play, one GameplayManager per pattern (only the first enabled when there are several).
	static GameObject Level(string name, Vector3 centre, LevelLayout layout, string[] patterns, BellsListManager bellsList)
	{
		GameObject level = Scenes.Obj(name, null, centre);
		for (int x = layout.left; x <= layout.right; x++)
			for (int z = layout.bottom; z <= layout.top; z++)
				Scenes.Obj("Sol", level.transform, centre + new Vector3(x, 0f, z), "Sol");

		GameObject fugue = Fugue(level.transform, centre + new Vector3(layout.fugueX, 0f, layout.fugueZ));

		int bells = 0;
		GameObject[] items = layout.items.Select(item =>
		{
			bool bell = item.type == GameplayItem.Type.Cloche;
			string itemName = bell ? "Cloche " + (bells + 1) : item.type.ToString();
			Color color = bell ? BellColors[bells++ % BellColors.Length] : Color.white;
			return Item(level.transform, itemName, item, centre + new Vector3(item.x, 0f, item.z), color);
		}).ToArray();

		for (int i = 0; i < patterns.Length; i++)
		{
			GameplayManager manager = Scenes.Add<GameplayManager>(level);
			manager.fugue = fugue;
			manager.gameplayItems = items;
			manager.pattern = patterns[i];
			manager.bellsListManager = bellsList;
			manager.enabled = i == 0;
		}
		return level;
	}

	// Fugue: the model with its Animator and animation events, the wave, the tapped and dragged controller, the
	// shadow and the movable icon.
	static GameObject Fugue(Transform level, Vector3 position)
	{
		GameObject root = Scenes.Obj("Fugue", level, position);
		GameObject modele = Scenes.Obj("Modele", root.transform, position);
		Animator animator = Scenes.Add<Animator>(modele);
		Scenes.Add<FugueAnimationEvents>(modele);
		Scenes.Obj<SkinnedMeshRenderer>("Corps", modele.transform, position);

		WaveController wave = Wave(root.transform, position, animator, true);

		GameObject controller = Scenes.Obj("Controller", root.transform, position + Vector3.up * ItemHeight);
		Scenes.Add<CapsuleCollider>(controller);
		FugueController fugue = Scenes.Add<FugueController>(controller);
		fugue.descentCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		fugue.rotationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		fugue.descentPS = Particles("descente", root.transform);
		fugue.disappearPS = Particles("disparition", root.transform);
		fugue.clickPS = Particles("clic", root.transform);
		fugue.clickSE = Scenes.Sound("clic Fugue", root.transform);
		fugue.onde = wave;
		fugue.modele = modele;
		fugue.rootObject = root.transform;

		Scenes.Add<ShadowController>(Scenes.Obj<SpriteRenderer>("Ombre", root.transform, position).gameObject);
		MovableIcon(root.transform, position);
		return root;
	}

	// A wave ("Onde") at item height: the circle, the outer and inner trigger spheres, the overlay.
	static WaveController Wave(Transform parent, Vector3 position, Animator modelAnimator, bool launchWithFugue)
	{
		position += Vector3.up * ItemHeight;
		GameObject onde = Scenes.Obj("Onde", parent, position);
		WaveController wave = Scenes.Add<WaveController>(onde);
		wave.waveSound = Scenes.Add<AudioSource>(onde);
		wave.modelAnimator = modelAnimator;
		wave.launchWithFugue = launchWithFugue;

		GameObject cercle = Scenes.Obj("Cercle", onde.transform, position);
		Scenes.Add<LineRenderer>(cercle);
		Scenes.Add<CircleRenderer>(cercle);

		GameObject colliders = Scenes.Obj("Colliders", onde.transform, position);
		Scenes.Add<WaveCollisionDetector>(colliders);
		foreach (string ring in new[] { "Exterieur", "Interieur" })
		{
			SphereCollider sphere = Scenes.Obj<SphereCollider>(ring, colliders.transform, position);
			sphere.isTrigger = true;
			sphere.radius = 0f;
			Scenes.Add<WaveCollider>(sphere.gameObject);
		}

		Scenes.Obj<MeshRenderer>("Overlay1", onde.transform, position);
		return wave;
	}

	// An item: its root (with BellInitializer for a bell), the controller with GameplayItem, a grab capsule (the
	// scripts switch it off on fixed and patrolling items and during a wave) and a small sphere that the wave
	// meets; the model, effects and sounds of its kind.
	static GameObject Item(Transform level, string name, ItemLayout layout, Vector3 position, Color color)
	{
		GameplayItem.Type type = layout.type;
		GameObject root = Scenes.Obj(name, level, position);
		if (type == GameplayItem.Type.Cloche)
			Scenes.Add<BellInitializer>(root).bellColor = color;

		Vector3 high = position + Vector3.up * ItemHeight;
		GameObject controller = Scenes.Obj("Controller", root.transform, high, "Gameplay Item Controller");
		Scenes.Add<CapsuleCollider>(controller);
		Scenes.Add<SphereCollider>(controller).radius = 0.25f;
		GameplayItem item = Scenes.Add<GameplayItem>(controller);
		item.type = type;
		item.isMovable = layout.movable;

		item.model = Scenes.Obj(type == GameplayItem.Type.Cloche ? "Cloche" : "Modele " + name, controller.transform, high);
		if (type == GameplayItem.Type.Cloche)
		{
			Scenes.Add<Rigidbody>(item.model);
			Scenes.Obj("Model", item.model.transform, high);
		}
		else if (type == GameplayItem.Type.Clone || type == GameplayItem.Type.Statue)
		{
			Scenes.Add<Animator>(item.model);
		}
		item.particleSystem = Particles("particules", controller.transform).gameObject;
		item.soundEffect = Scenes.Sound(name, controller.transform).gameObject;

		switch (type)
		{
			case GameplayItem.Type.Silencieux:
				item.soundEffect2 = Scenes.Sound(name + " (muet)", controller.transform).gameObject;
				item.redPS = Particles("rouge", controller.transform);
				item.bluePS = Particles("bleu", controller.transform);
				GameObject orb = Scenes.Obj("Orbe", controller.transform, high);
				Scenes.Add<MeshFilter>(orb);
				Scenes.Add<UniformVertexColor>(orb);
				item.orbToggle = Scenes.Add<ToggleColorController>(orb);
				item.orbToggle.orbMesh = new Mesh { vertices = new Vector3[3] };
				break;
			case GameplayItem.Type.Statue:
				item.particleSystem2 = Particles("particules 2", controller.transform).gameObject;
				item.statueRenderer = Scenes.Add<SkinnedMeshRenderer>(item.model);
				item.turnedOnStatueMaterial = new Material((Shader)null) { name = "statue allumee" };
				item.gearTransform1 = Scenes.Obj("Engrenage 1", item.model.transform, high).transform;
				item.gearTransform2 = Scenes.Obj("Engrenage 2", item.model.transform, high).transform;
				item.wave = Wave(root.transform, position, null, false);
				break;
			case GameplayItem.Type.Clone:
				Wave(root.transform, position, item.model.GetComponent<Animator>(), true);
				break;
		}

		if (layout.ice)
		{
			item.iceMeshRenderer = Scenes.Obj<MeshRenderer>("Glace", controller.transform, high);
			item.iceParticleSystem = Particles("glace", controller.transform);
			item.iceParticleSystem2 = Particles("glace 2", controller.transform);
			item.iceSound = Scenes.Sound(name + " (glace)", controller.transform);
		}
		if (layout.movable)
			MovableIcon(root.transform, position);
		if (layout.patrol != null)
			Scenes.Add<MovingItem>(controller).path = layout.patrol;
		return root;
	}

	// The icon over a movable item, tagged for WorldManager's colours.
	static void MovableIcon(Transform parent, Vector3 position)
	{
		GameObject icon = Scenes.Obj("Icone mouvant", parent, position + Vector3.up * 2f, "Icones mouvants");
		Scenes.Add<Animator>(icon);
		Scenes.Obj<SpriteRenderer>("fond", icon.transform, icon.transform.position);
		Scenes.Obj<SpriteRenderer>("icone", icon.transform, icon.transform.position);
	}

	static void Music()
	{
		MusicManager music = Scenes.Obj<MusicManager>("Musique");
		music.music = Scenes.Add<AudioSource>(music.gameObject);
		music.music.loop = true;
		music.finalTheme = Scenes.Sound("Theme final", music.transform);
		music.sounds = new[] { Scenes.Sound("level win", music.transform), Scenes.Sound("level error", music.transform) };
	}

	// The rig (moved by WorldManager) on the level's centre, unrotated so that the panner's local and world axes
	// agree; the orthographic camera pitched 60 degrees down (so that the panner's moves in X and Y both show), 20
	// units back from the rig along its view, with its scripts, the veil, the menu overlays and the drag handle.
	static void CameraRig()
	{
		GameObject rig = Scenes.Obj("Camera rig");
		GameObject go = Scenes.Obj("Main Camera", rig.transform, null, "MainCamera");
		go.transform.localRotation = Quaternion.Euler(60f, 0f, 0f);
		go.transform.localPosition = go.transform.localRotation * new Vector3(0f, 0f, -20f);
		Camera camera = Scenes.Add<Camera>(go);
		camera.orthographic = true;
		camera.orthographicSize = 6f;

		GameplayCameraManager manager = Scenes.Add<GameplayCameraManager>(go);
		manager.referenceRatio = 1024f / 768f;
		manager.background = Scenes.Obj("Fond", go.transform, go.transform.TransformPoint(new Vector3(0f, 0f, 19f))).transform;
		manager.overlayRenderer = Scenes.Obj<MeshRenderer>("Voile menu", go.transform, go.transform.TransformPoint(new Vector3(0f, 0f, 1f)));
		manager.overlayRenderer2 = Scenes.Obj<MeshRenderer>("Voile menu 2", go.transform, go.transform.TransformPoint(new Vector3(0f, 0f, 1f)));
		manager.menuOverlayCollider = Scenes.Add<BoxCollider>(manager.overlayRenderer.gameObject);
		manager.menuOverlayCollider.enabled = false;
		Scenes.Add<PinchZoom>(go);
		Scenes.Add<CameraPanner>(go);
		Scenes.Add<Blur>(go).enabled = false;

		Scenes.Overlay(camera);

		// The handle's ends stand 30 units behind it (DragHandleController): 50 in front of the camera puts them at
		// the level's depth.
		DragHandleController handle = Scenes.Obj<DragHandleController>("Poignee", go.transform);
		handle.transform.localPosition = new Vector3(0f, 0f, 50f);
		handle.transform.localRotation = Quaternion.identity;
		Scenes.Add<Animator>(handle.gameObject);
		Scenes.Add<LineRenderer>(handle.gameObject).SetVertexCount(2);
		Scenes.Obj("extrémité 1", handle.transform);
		Scenes.Obj("extrémité 2", handle.transform);
		Host.RegisterResource("Prefabs/HoveredTileIndicator", Scenes.Obj<HoveredIndicatorController>("HoveredTileIndicator").gameObject);
	}

	// "Canvas": level text, in-game buttons, next button, the bells list; the intro and conclusion of a Normal world.
	static BellsListManager Canvas(WorldManager world, bool normal, int plays)
	{
		GameObject canvas = Scenes.Ui("Canvas");
		Scenes.Add<Canvas>(canvas);
		Scenes.Add<Animator>(canvas);
		world.currentLevelTextField = Scenes.Add<Text>(Scenes.Ui("Texte niveau", canvas.transform));

		IngameMenuController menu = Scenes.Add<IngameMenuController>(canvas);
		menu.ingameButtons = Scenes.Ui("Boutons", canvas.transform);
		menu.ingameButtons.SetActive(false);
		menu.nextButton = Scenes.Ui("Suivant", canvas.transform);
		menu.nextButton.SetActive(false);

		GameObject list = Scenes.Ui("Liste cloches", canvas.transform);
		BellsListManager bellsList = Scenes.Add<BellsListManager>(list);
		GameObject row = Scenes.Ui("Cloches", list.transform);
		bellsList.bellIconTemplate = Scenes.Add<Image>(Scenes.Ui("Icone cloche", row.transform));
		bellsList.bellIconTemplate.gameObject.SetActive(false);
		row.SetActive(false);
		GameObject effect = Particles("Effet cloche", null).gameObject;
		Host.RegisterResource("Prefabs/BellListEffect", effect);
		Scenes.Add<BellListEffectsController>(list).PSPrefab = effect;

		if (normal)
		{
			GameObject intro = Scenes.Ui("Intro", canvas.transform);
			Scenes.Add<Canvas>(intro);
			world.introAnimator = Scenes.Add<Animator>(intro);
			world.introAnimator.transitions["showText"] = "show text";
			world.introAnimator.transitions["showTitle"] = "show title";

			world.conclusionAnimator = Scenes.Add<Animator>(Scenes.Ui("Conclusion", canvas.transform));
			ConclusionTokensManager tokens = Scenes.Add<ConclusionTokensManager>(world.conclusionAnimator.gameObject);
			tokens.tokens = Enumerable.Range(1, plays)
				.Select(i => Scenes.Add<Image>(Scenes.Ui("Jeton " + i, tokens.transform))).ToArray();
			foreach (Image token in tokens.tokens)
				token.gameObject.SetActive(false);
			tokens.tokenDone = Scenes.BlankSprite(name: "done");
			tokens.tokenSkipped = Scenes.BlankSprite(name: "skipped");
			tokens.tokenNotPlayed = Scenes.BlankSprite(name: "not played");
			world.conclusionTokensManager = tokens;
		}
		return bellsList;
	}

	// The conclusion's Fugue (conducting once shown) and its particles.
	static void ConclusionScenery(Transform level)
	{
		Animator fugue = Scenes.Add<Animator>(Scenes.Obj("Fugue conclusion", level, level.position));
		Scenes.Add<FugueConclusionController>(fugue.gameObject).fugueAnimator = fugue;
		Particles("Particules conclusion", level).gameObject.tag = "ConclusionElement";
	}

	// A particle system that plays when a script says so.
	internal static ParticleSystem Particles(string name, Transform parent)
	{
		ParticleSystem ps = Scenes.Obj<ParticleSystem>(name, parent, parent != null ? parent.position : Vector3.zero);
		ps.playOnAwake = false;
		ps.loop = false;
		ps.duration = 1f;
		return ps;
	}
}
