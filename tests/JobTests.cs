// One test per job of the game, played through the example host's scenes and the player's commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : Game
{
	// Settings form: the furthest world selected when all are unlocked; choices saved and applied, the save reset, the
	// form fades into "titre"; preselected next time.
	[Fact]
	public void SettingsForm()
	{
		ES2.Save(Enumerable.Repeat(true, 8).ToArray(), "save?tag=worldsUnlock");
		Play("load splash", "wait 0.1");
		Assert.Equal(7, PlayerPrefs.GetInt("selectedWorld"));
		Assert.Equal("Start", Get<Text>("SubmitText").text);
		Play("send French OnClick", "send Quality3 OnClick", "toggle Reset", "send Splash SubmitForm", "wait 0.5");
		Assert.InRange(Get<CanvasGroup>("Splash").alpha, 0f, 0.5f);
		Play("wait 0.7");
		Assert.True(Traced("scene titre loaded"));
		Assert.Equal(1, ES2.Load<int>("settings?tag=language"));
		Assert.Equal(2, ES2.Load<int>("settings?tag=quality"));
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		Assert.False(ES2.Exists("save"));

		QualitySettings.SetQualityLevel(0);
		Play("load splash", "wait 0.1");
		Assert.Equal("Valider", Get<Text>("SubmitText").text);
		Assert.Equal(1, Get<RadioGroup>("Language").GetCurrentIndex());
		Assert.Equal(2, Get<RadioGroup>("Quality").GetCurrentIndex());
		Assert.Equal(5, QualitySettings.GetQualityLevel());
	}

	// Title: the glide fades the title in; the glide with the title hidden, a tap skips to the menu; options and
	// back; decorations; quit.
	[Fact]
	public void TitleScreen()
	{
		Play("load titre", "wait 15.1");
		Assert.Equal(new[] { 1f, 1f }, new[] { "Titre", "TitreDecors1" }.Select(n => Get<SpriteRenderer>(n).color.a));
		Play("load titre", "wait 1");
		Transform cam = Find("Camera").transform;
		Vector3 cloud = Find("Nuages1").transform.position;
		Assert.InRange(cam.position.y, 1f, 19f);
		Assert.Equal(0f, Get<SpriteRenderer>("Titre").color.a);
		Play("tap 500 400");
		Assert.Equal(new Vector3(0, 0, -10), cam.position);
		Assert.Equal(1f, Get<SpriteRenderer>("Titre").color.a);
		Assert.True(Traced("anim Menu trigger Show"));

		Play("send Camera GotoOptionsPosition", "wait 2.1");
		Assert.Equal(-12f, cam.position.y, 3);
		Assert.True(Traced("anim Options trigger Show"));
		Play("send Camera GotoMenuPositionFromOptions", "wait 6");
		Assert.Equal(0f, cam.position.y, 3);
		Assert.True(Traced("sound TitleTheme") && Traced("anim Fugue trigger blink"));
		Assert.True(Find("Nuages1").transform.position.x > cloud.x);
		Assert.True(Find("anneau1").transform.localEulerAngles.z > 0f);

		Play("send Camera QuitApp", "wait 0.5");
		Assert.False(Host.QuitRequested);
		Assert.True(Get<SpriteRenderer>("Overlay").color.a > 0f);
		Play("wait 0.6");
		Assert.True(Host.QuitRequested);
	}

	// World choice: world 1 revealed (music muted, unlock saved), level buttons from the save, swipes and the
	// lock, a level picked by dragging across the buttons, back to the menu and in again, start.
	[Fact]
	public void WorldChoice()
	{
		int[,] save = new int[8, 10];
		save[0, 0] = 2;
		save[0, 1] = 1;
		ES2.Save(save, "save?tag=mainWorlds");
		Play("load titre", "tap 500 400", "send Camera GotoChoicePosition", "wait 0.5");
		Assert.Equal(new[] { true, false, false }, ES2.LoadArray<bool>("save?tag=worldsUnlock").Take(3));
		Assert.True(Get<AudioSource>("TitleTheme").volume < 0.5f);
		Assert.False(Find("LevelButtons").activeSelf);
		Play("wait 1.6", "send Lock OnUnlocked", "wait 0.1", "send WorldChoice SetSelectionMode 1");
		Assert.Equal("World 1", Get<Text>("WorldIndex").text);
		WorldChoiceMenuController menu = Get<WorldChoiceMenuController>("WorldChoice");
		Assert.Equal(new[] { menu.levelSpriteDone, menu.levelSpriteSkipped, menu.levelSpriteNext, menu.levelSpriteEmpty },
			Enumerable.Range(1, 4).Select(i => Get<Image>("Level" + i).sprite));
		Assert.False(Get<Button>("Level4").interactable);
		Assert.Equal("Play level 3", Get<Text>("StartButtonText").text);

		Play("press 300 300", "move 500 300", "move 700 300", "release", "wait 0.5");
		Assert.Equal("World 2", Get<Text>("WorldIndex").text);
		Assert.True(Traced("anim Lock bool Show=true"));
		Assert.False(Find("StartButton").activeSelf);
		Play("press 700 300", "move 300 300", "release", "wait 0.5");
		Assert.Equal("World 1", Get<Text>("WorldIndex").text);

		Play("pointer Level3 down", "pointer Level2 enter", "pointer Level2 up", "pointer Level1 enter");
		Assert.Equal("Play level 2", Get<Text>("StartButtonText").text);
		Play("send Camera GotoMenuPosition", "wait 2.1");
		Assert.Equal(0f, Find("Camera").transform.position.y, 3);
		Play("send Camera GotoChoicePosition", "wait 2.1", "send WorldChoice StartWorld", "wait 1.5");
		Assert.True(Traced("scene rives loaded"));
		Assert.Equal(2, PlayerPrefs.GetInt("StartLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentWorld"));
	}

	// Bonus menu: locked, new and finished worlds; one picked fills and slides in its level buttons; a level picked;
	// the choice kept when the menu is left and entered again; start marks it seen and opens its scene.
	[Fact]
	public void BonusMenu()
	{
		int[,] main = new int[8, 10];
		int[,] bonus = new int[16, 5];
		for (int j = 0; j < 10; j++)
			main[0, j] = 2;
		for (int j = 0; j < 5; j++)
			bonus[1, j] = 2;
		ES2.Save(main, "save?tag=mainWorlds");
		ES2.Save(bonus, "save?tag=bonusWorlds");
		Play("load titre", "tap 500 400", "send Camera GotoBonusPosition", "wait 2.1");
		Assert.False(Find("Bonus1Lock").activeSelf);
		Assert.True(Find("Bonus1New").activeSelf);
		Assert.True(Find("Bonus2Check").activeSelf);
		Assert.True(Find("Bonus3Lock").activeSelf);
		Assert.False(Find("BonusStartButton").activeSelf);

		Play("send Bonus3 OnClick", "send Bonus2 OnClick", "wait 0.1");
		Assert.InRange(Get<CanvasGroup>("BonusLevels").alpha, 0.01f, 0.99f);
		Play("wait 0.3");
		Assert.Equal(1f, Get<CanvasGroup>("BonusLevels").alpha);
		Assert.True(Get<Button>("BonusLevel5").interactable);
		Play("pointer BonusLevel1 down", "pointer BonusLevel2 enter", "pointer BonusLevel2 up", "pointer BonusLevel3 enter");
		Assert.EndsWith(" 2", Get<Text>("BonusStartButtonText").text);

		Play("send BonusMenu OnMenuExit", "send Camera GotoMenuPosition", "wait 2.1", "send Camera GotoBonusPosition", "wait 2.1");
		Assert.EndsWith(" 2", Get<Text>("BonusIndex").text);
		Play("send BonusMenu StartWorld", "wait 1.5");
		Assert.True(Traced("scene rives_bonus_2 loaded"));
		Assert.Equal(1, PlayerPrefs.GetInt("StartLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentWorld"));
		Assert.True(ES2.LoadArray<bool>("save?tag=bonusWorldsChecked")[1]);
	}

	// A level: "Level 1", Fugue comes down, the pattern rings and its icons show, control; a click during the wave
	// cancels it ("level error"); tapping Fugue rings the bells in order: victory saved, "level win", on to level 2.
	[Fact]
	public void PlayLevel()
	{
		PlayerPrefs.SetInt("CurrentWorld", 1);
		PlayerPrefs.SetInt("StartLevel", 1);
		Play("load rives", "wait 1");
		Assert.Equal("Level 1", Get<Text>("Texte niveau").text);
		Assert.True(Find("Niveau 1/Fugue/Modele").transform.position.y > 5f);
		Play("wait 3.5");
		Assert.Equal(0f, Find("Niveau 1/Fugue/Modele").transform.position.y, 3);
		RingPattern(1, 3);
		Assert.Equal(new[] { "sound Cloche 1", "sound Cloche 2", "sound Cloche 3" }, Said("sound Cloche"));
		Assert.True(Find("Bell icon 2").activeInHierarchy);
		Assert.True(Traced("anim Modele trigger Start") && Find("Infobulle").activeSelf);

		Play("tap " + At(-3, 0), "wait 1.1", "tap 1000 700", "wait 1");
		Assert.False(Find("Infobulle").activeSelf);
		Assert.True(Traced("sound level error"));
		Assert.Equal(3, Count("sound Cloche 1") + Count("sound Cloche 2") + Count("sound Cloche 3"));
		Assert.Equal(0f, Get<WaveController>("Niveau 1/Fugue/Onde").GetCurrentScale());

		Play("tap " + At(-3, 0), "wait 6");
		Assert.Equal(new[] { "sound Cloche 1", "sound Cloche 2", "sound Cloche 3" }, Said("sound Cloche").Skip(3));
		Assert.Equal(2, Saved(1, 1));
		Assert.True(Traced("anim Modele trigger Victory") && Traced("sound level win"));
		Play("wait 3", "tap 500 400", "wait 7");
		Assert.Equal("Level 2", Get<Text>("Texte niveau").text);
		Assert.Equal(Find("Niveau 2").transform.position, Find("Camera rig").transform.position);
		Assert.True(Traced("anim Modele state Landing2"));
	}

	// Moving items: a drag shows the handle, its end on the hovered tile; the bell walks tile by tile round the fixed bell
	// and takes a tile the patrolling bell wants, which waits; a fixed bell keeps its tile; Fugue is dragged too.
	[Fact]
	public void MoveItems()
	{
		Open("rives", 1, 1);
		RingPattern(1, 3);
		Play("press " + At(0, 1), "move " + At(0, 0.3f), "move " + At(-2, -1));
		for (int i = 0; i < 60; i++)
		{
			Play("wait 0.0167");
			Assert.True((Tile("Niveau 1/Cloche 2") - new Vector2(-1, 0)).magnitude > 0.6f);
		}
		Assert.True(Traced("anim Poignee bool Show=true"));
		Assert.True(Traced("show HoveredTileIndicator(Clone)"));
		Vector3 end = Camera.main.WorldToScreenPoint(Find("Poignee/extrémité 2").transform.position);
		Assert.True(end.z > 0f && (end - Camera.main.WorldToScreenPoint(Find("HoveredTileIndicator(Clone)").transform.position)).magnitude < 2f);
		Assert.Equal(new Vector2(-2, -1), Tile("Niveau 1/Cloche 2"));
		Play("move " + At(-1, 0), "wait 1");
		Assert.Equal(new Vector2(-1, 0), Tile("Niveau 1/Cloche 1"));
		Assert.NotEqual(new Vector2(-1, 0), Tile("Niveau 1/Cloche 2"));
		Play("move " + At(2, 0), "wait 2", "release");
		Assert.True(Traced("anim Poignee bool Show=false"));
		Assert.Equal(new Vector2(2, 0), Tile("Niveau 1/Cloche 2"));
		Play("wait 5");
		Vector2 waiting = Tile("Niveau 1/Cloche 3");
		Play("wait 3");
		Assert.Equal(new Vector2(3, 0), waiting);
		Assert.Equal(waiting, Tile("Niveau 1/Cloche 3"));

		Play("press " + At(-3, 0), "move " + At(-3, -0.5f), "move " + At(-3, -2), "wait 1", "release");
		Assert.Equal(new Vector2(-3, -2), Tile("Niveau 1/Fugue"));
	}

	// Item kinds on level 2: the clone conducts and its wave dies on the sourdine, a hit pauses the board briefly
	// (not when the settings say no), the ice thaws, the statue sends its wave, the silencer mutes it, the
	// reflector turns it back unmuted; the pattern is won.
	[Fact]
	public void ItemKinds()
	{
		Open("rives", 1, 2);
		RingPattern(2, 4);
		WaveController wave = Get<WaveController>("Niveau 2/Fugue/Onde");
		WaveController statueWave = Get<WaveController>("Niveau 2/Statue/Onde");
		Play("tap " + At(-3, 0));
		Until("sound Sourdine");
		Assert.True(Traced("anim Modele Clone bool Conduct=true"));
		float scale = wave.GetCurrentScale();
		Play("wait 0.3");
		Assert.Equal(0f, Get<Animator>("Niveau 2/Fugue/Modele").speed);
		Assert.Equal(scale, wave.GetCurrentScale());
		Play("wait 0.3");
		Assert.Equal(1f, Get<Animator>("Niveau 2/Fugue/Modele").speed);
		Assert.True(wave.GetCurrentScale() > scale);

		Until("sound Cloche 2 (glace)");
		Assert.False(Get<MeshRenderer>("Niveau 2/Cloche 2/Controller/Glace").enabled);
		Until("sound Statue");
		Assert.True(Traced("anim Modele Statue bool conducting=true"));
		Until("sound Silencieux (muet)");
		Assert.True(statueWave.IsWaveSilenced());
		Until("sound Reflecteur");
		Assert.False(statueWave.IsWaveSilenced());
		Assert.False(statueWave.GetWaveDirection());
		Until("save save?tag=mainWorlds");
		Assert.Equal(2, Saved(1, 2));

		ES2.Save(false, "settings?tag=pauseObjects");
		Open("rives", 1, 2);
		RingPattern(2, 4);
		Play("tap " + At(-3, 0));
		Until("sound Sourdine");
		scale = Get<WaveController>("Niveau 2/Fugue/Onde").GetCurrentScale();
		Play("wait 0.3");
		Assert.True(Get<WaveController>("Niveau 2/Fugue/Onde").GetCurrentScale() > scale);
	}

	// World rules. Blind: a quick click on a bell rings it. Exterior: the wave comes in from outside. Chords: two
	// bells heard together. Simon (a bonus world): on one board, the next pattern follows the won one, the last one
	// ends the world by flying away. Each first level is won.
	[Fact]
	public void WorldRules()
	{
		Open("temple", 2, 1);
		RingPattern(1, 3);
		Play("tap " + On("Niveau 1/Cloche 1/Controller"));
		Assert.Equal(2, Count("sound Cloche 1"));
		Play("tap " + At(-3, 0), "wait 8");
		Assert.Equal(2, Saved(2, 1));

		Open("36e dessous", 3, 1);
		RingPattern(1, 3);
		Play("tap " + At(-3, 0), "wait 0.5");
		WaveController wave = Get<WaveController>("Niveau 1/Fugue/Onde");
		Assert.False(wave.GetWaveDirection());
		Assert.True(wave.GetCurrentScale() > 5f);
		Play("wait 8");
		Assert.Equal(2, Saved(3, 1));

		Open("choco", 4, 1);
		trace.Clear();
		RingPattern(1, 2);
		string[] rung = trace.Where(line => line.Contains("sound Cloche")).ToArray();
		Assert.EndsWith("sound Cloche 1", rung[0]);
		Assert.Equal(rung[0].Replace("Cloche 1", "Cloche 2"), rung[1]);
		Play("tap " + At(-3, 0), "wait 8");
		Assert.Equal(2, Saved(4, 1));

		Open("abysses_bonus_1", 8, 0);
		RingPattern(1, 3);
		trace.Clear();
		Play("tap " + At(-3, 0), "wait 9", "tap 500 400", "wait 3.5");
		Assert.True(Traced("anim Modele trigger SimonNextLevel"));
		Assert.Equal(new[] { "sound Cloche 1", "sound Cloche 2", "sound Cloche 3", "sound Cloche 2", "sound Cloche 1", "sound Cloche 3" }, Said("sound Cloche"));
		Play("press " + At(0, 1), "move " + At(-1, 1), "move " + At(-2, 1), "wait 1", "release", "tap " + At(-3, 0), "wait 8");
		Assert.Equal(new[] { 2, 2, 0 }, Enumerable.Range(0, 3).Select(l => ES2.Load2DArray<int>("save?tag=bonusWorlds")[8, l]));
		Play("tap 500 400", "wait 3.5", "send WorldManager SkipCurrentLevel", "wait 3.5", "send WorldManager SkipCurrentLevel", "wait 3.5");
		Assert.Equal("Level 5", Get<Text>("Texte niveau").text);
		Assert.Equal(Find("Niveau 1").transform.position, Find("Camera rig").transform.position);
		Play("send WorldManager SkipCurrentLevel", "wait 4");
		Assert.True(Traced("anim Modele trigger Rise") && Traced("scene titre loaded"));
	}

	// Camera: once the pattern has rung, the wheel zooms and a drag pans, across and up, within the level's first
	// view; the wave locks them and eases the camera back.
	[Fact]
	public void CameraDuringPlay()
	{
		Open("rives", 1, 1);
		Camera cam = Get<Camera>("Main Camera");
		Vector3 start = cam.transform.position;
		Play("wheel 0.5", "press 900 600", "move 800 600", "release");
		Assert.Equal(6f, cam.orthographicSize);
		Assert.Equal(start, cam.transform.position);
		RingPattern(1, 3);
		Play("wheel 0.3", "press 900 600", "move 800 600", "release");
		Assert.Equal(5.52f, cam.orthographicSize, 3);
		Assert.True(cam.transform.position.x > start.x);
		Play("press 900 600", "move 100 600", "release");
		Assert.Equal(start.x + (6f - 5.52f) * 4 / 3, cam.transform.position.x, 3);
		Play("press 500 100", "move 500 700", "release");
		Assert.Equal(start.y - (6f - 5.52f), cam.transform.position.y, 3);
		Play("wheel -1");
		Assert.Equal(6f, cam.orthographicSize);
		Assert.Equal(start.x, cam.transform.position.x, 3);
		Play("wheel 0.5", "press 900 200", "move 860 240", "release");
		float panned = Vector3.Distance(start, cam.transform.position);
		Assert.InRange(cam.WorldToScreenPoint(Find("Niveau 1").transform.position).y, 394f, 410f);
		Play("tap " + On("Niveau 1/Fugue/Controller"), "wait 0.5");
		Assert.InRange(cam.orthographicSize, 5.21f, 5.99f);
		Assert.InRange(Vector3.Distance(start, cam.transform.position), 0.1f * panned, 0.75f * panned);
		Play("wait 0.6");
		Assert.Equal(6f, cam.orthographicSize);
		Assert.Equal(start, cam.transform.position);
	}

	// Intro story: scrolling down moves both cameras, fades the first text in, drives the despair effect and
	// starts the music; the moon keeps its depth; the bell button at the end opens world 1 from its intro.
	[Fact]
	public void IntroStory()
	{
		Play("load intro", "wait 1");
		Transform cam = Find("Camera").transform, back = Find("BackgroundCamera").transform;
		float top = cam.position.y;
		Material despair = (Material)typeof(ScrollController).GetField("despairMaterial", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Get<ScrollController>("Scroll"));
		Play("send Scroll OnScrollChange 0,0.99");
		Assert.False(Traced("sound IntroMusic"));
		Assert.Equal(0f, Get<CanvasGroup>("FirstText").alpha);
		Play("send Scroll OnScrollChange 0,0.75");
		Assert.True(Traced("anim Instructions trigger hide") && Traced("sound IntroMusic"));
		Assert.True(cam.position.y < top);
		Assert.Equal(cam.position.y, back.position.y, 3);
		Assert.Equal(1f, Get<CanvasGroup>("FirstText").alpha);
		Assert.Equal(0.5f, despair.GetFloat("_ProgressionValue"), 3);
		Assert.Equal(500f, Find("Lune").transform.position.z, 2);
		Play("send Scroll OnScrollChange 0,0", "send BellButton OnClick", "wait 2.5");
		Assert.True(Traced("scene rives loaded"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentWorld"));
		Assert.Equal(0, PlayerPrefs.GetInt("StartLevel"));
		Assert.Equal("Level 0", Get<Text>("Texte niveau").text);
	}

	// Ambience: Space switches the hour (ambient light, sun, only that hour's light rays, inactive at first), Keypad0
	// the street lamp; a star train crosses level 1, without smoke in the first of two tunnels; a gust sways the grass
	// round its own turn; the planet at the scene's root spins; the pausable ambience stops while a hit pauses the board.
	[Fact]
	public void SceneAmbience()
	{
		Open("rives", 1, 1);
		Transform train = Find("Train").transform;
		ParticleSystem smoke = Get<ParticleSystem>("Fumee");
		float x = train.position.x;
		Assert.True(train.gameObject.activeSelf && smoke.isPlaying);
		Play("wait 1.5");
		Assert.True(train.position.x > x);
		Assert.InRange(train.position.x - Find("Niveau 1").transform.position.x, -2f, 2f);
		Assert.False(smoke.isPlaying);
		Play("wait 3");
		Assert.True(smoke.isPlaying);
		Vector3 grass = Find("Herbes").transform.localEulerAngles;
		Assert.True(grass.x != 0f);
		Assert.Equal(30f, grass.y, 2);

		bool[] Rays() => Enumerable.Range(1, 3).Select(i => Get<SpriteRenderer>("Niveau 1/Rayons " + i + "/Rayon").enabled).ToArray();
		Assert.Equal(new[] { true, false, false }, Rays());
		Color ambient = RenderSettings.ambientLight;
		float sun = Find("Soleil").transform.eulerAngles.x;
		Play("key Space", "wait 1");
		Assert.Equal(new[] { false, true, false }, Rays());
		Assert.NotEqual(ambient, RenderSettings.ambientLight);
		Assert.True(Find("Soleil").transform.eulerAngles.x < sun);
		Play("key Keypad0");
		Assert.False(Find("Niveau 1/Reverbere/halo").activeSelf || Find("Niveau 1/Reverbere/Spotlight").activeSelf);
		Play("key Keypad0");
		Assert.True(Find("Niveau 1/Reverbere/halo").activeSelf);

		Open("rives", 1, 2);
		RingPattern(2, 4);
		string[] pausable = { "Lune", "Modele planete", "Aiguille", "Bloc flottant", "Lampion", "Lumiere glace" };
		string[] State() => pausable.Select(n => Find(n).transform).Select(t => string.Join(" ", new[] { t.position.x, t.position.y,
			t.position.z, t.rotation.x, t.rotation.y, t.rotation.z, t.rotation.w }.Select(f => f.ToString("R")))).ToArray();
		Play("tap " + At(-3, 0));
		Until("sound Sourdine");
		string[] paused = State();
		Play("wait 0.3");
		Assert.Equal(paused, State());
		Play("wait 0.3");
		Assert.All(State().Zip(paused), p => Assert.NotEqual(p.First, p.Second));
	}

	// Small components: a radio group keeps one button on; the UV offsetter moves the mesh's UVs into its pixel
	// rectangle and leaves; the silencer's orb gets its vertex colour; the cascade's render queue; the tk2d demo
	// spins, stops and reloads the scene.
	[Fact]
	public void SmallComponents()
	{
		Play("load splash", "wait 0.1", "send Quality3 OnClick");
		RadioButton on = Get<RadioButton>("Quality3"), off = Get<RadioButton>("Quality2");
		Assert.Equal(2, Get<RadioGroup>("Quality").GetCurrentIndex());
		Assert.Equal(new[] { on.onSprite, off.offSprite }, new[] { Get<Image>("Quality3").sprite, Get<Image>("Quality2").sprite });
		Assert.Equal(new[] { on.onColor, off.offColor }, new[] { on.buttonText.color, off.buttonText.color });

		Play("load rives", "wait 0.1");
		Assert.Equal(new[] { new Vector2(0.25f, 0f), new Vector2(0.5f, 0.25f) }, Get<MeshFilter>("Uv").mesh.uv);
		Assert.Null(Get<UvOffseter>("Uv"));
		Color[] orb = Get<MeshFilter>("Niveau 2/Silencieux/Controller/Orbe").mesh.colors;
		Assert.NotEmpty(orb);
		Assert.All(orb, c => Assert.Equal(new Color(0.2f, 0.43f, 0.71f, 0f), c));
		Assert.Equal(4001, Get<MeshRenderer>("Cascade").material.renderQueue);

		Play("send tk2dDemo SpinLeft", "wait 1");
		float angle = Find("tk2dDemo").transform.eulerAngles.y;
		Assert.InRange(angle, 3.9f, 4.2f);
		Play("send tk2dDemo StopSpinning", "wait 1");
		Assert.Equal(angle, Find("tk2dDemo").transform.eulerAngles.y);
		Play("send tk2dDemo Reload", "wait 0.1");
		Assert.Equal(2, Count("scene rives loaded"));
		Assert.Equal(0f, Find("tk2dDemo").transform.eulerAngles.y);
	}

	// Skip and world end: world 1's intro tapped through, level 1 skipped (saved 1); the tenth level skipped to the
	// conclusion and its tokens; a tap returns to the world choice, where world 2 is revealed and world 1's tenth
	// level button starts that level; a bonus world's fifth level ends in the camera's fly-away and the bonus menu,
	// where the world shows as finished; after world 8 a tap opens the credits.
	[Fact]
	public void SkipAndWorldEnd()
	{
		Open("rives", 1, 0);
		Assert.Equal("Level 0", Get<Text>("Texte niveau").text);
		Play("tap 512 384", "wait 0.5", "tap 512 384", "wait 0.5", "tap 512 384", "wait 0.5", "tap 512 384", "wait 7");
		Assert.Equal("Level 1", Get<Text>("Texte niveau").text);
		RingPattern(1, 3);
		Play("send WorldManager SkipCurrentLevel", "wait 7");
		Assert.Equal(1, Saved(1, 1));

		int[,] main = ES2.Load2DArray<int>("save?tag=mainWorlds");
		for (int j = 1; j < 9; j++)
			main[0, j] = 2;
		ES2.Save(main, "save?tag=mainWorlds");
		ES2.Save(new[] { true, false, false, false, false, false, false, false }, "save?tag=worldsUnlock");
		Open("rives", 1, 10);
		RingPattern(10, 4);
		Play("send WorldManager SkipCurrentLevel", "wait 10");
		Assert.Equal(1, Saved(1, 10));
		Assert.True(Traced("anim Conclusion trigger Start"));
		Assert.Equal(new[] { "skipped", "done", "done", "skipped" }, new[] { 1, 2, 9, 10 }.Select(i => Get<Image>("Jeton " + i).sprite.name));
		Play("send WorldManager WaitForNext", "tap 512 384", "wait 1.5");
		Assert.True(Traced("scene titre loaded"));
		Play("wait 0.1");
		Assert.True(Traced("anim WorldChoice trigger Show"));
		Assert.Equal("World 2", Get<Text>("WorldIndex").text);
		Play("send Lock OnUnlocked", "send WorldChoice SelectPreviousWorld", "wait 1");
		trace.Clear();
		Play("pointer Level10 down", "pointer Level10 up", "send WorldChoice StartWorld", "wait 6");
		Assert.Equal("Level 10", Get<Text>("Texte niveau").text);
		RingPattern(10, 4);
		Assert.Equal(new[] { "sound Cloche 1", "sound Cloche 2", "sound Cloche 1", "sound Cloche 3" }, Said("sound Cloche"));

		int[,] bonus = new int[16, 5];
		for (int j = 0; j < 4; j++)
			bonus[0, j] = 2;
		ES2.Save(bonus, "save?tag=bonusWorlds");
		Open("rives_bonus_1", 0, 4);
		Assert.Equal("Level 5", Get<Text>("Texte niveau").text);
		RingPattern(5, 3);
		Play("send WorldManager SkipCurrentLevel", "wait 2");
		Assert.Equal(1, ES2.Load2DArray<int>("save?tag=bonusWorlds")[0, 4]);
		Assert.True(Get<Camera>("Main Camera").orthographicSize > 6f);
		Play("wait 2");
		Assert.True(Traced("scene titre loaded"));
		Play("wait 0.1");
		Assert.True(Traced("anim BonusMenu trigger Show"));
		Assert.True(Find("Bonus1Check").activeSelf);

		Open("crepuscule", 8, 10);
		RingPattern(10, 4);
		Play("send WorldManager SkipCurrentLevel", "wait 10", "send WorldManager WaitForNext", "tap 512 384", "wait 1.5");
		Assert.True(Traced("scene credits loaded"));
	}
}
