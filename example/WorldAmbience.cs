// The example host's world ambience: one of each ambience script (hours and light rays, street lamp, star trains,
// planets, wind, lanterns, clock, floating block, flicker, shines, star, water reflections, fog, candles, ice light)
// and of each small component (UV offsetter, render queue, tk2d demo spin and reload), placed where they look.
using System.Linq;
using UnityEngine;

public static class WorldAmbience
{
	// level1 holds the street lamp ("Niveau 1", found by DayNightManager), the light rays and the wind's targets.
	public static void Build(Transform level1, Transform level2)
	{
		Vector3 near1 = level1.position + new Vector3(0f, 0f, 4f);
		Vector3 near2 = level2.position + new Vector3(0f, 0f, 6f);

		// Space switches the hour, ambient light, sun and rays (hidden and inactive until the manager starts); Keypad0 the
		// street lamps of "Niveau 1".
		DayNightManager dayNight = Scenes.Obj<DayNightManager>("Jour et nuit");
		Light sun = Scenes.Obj<Light>("Soleil");
		sun.type = LightType.Directional;
		dayNight.directionalLight = sun.gameObject;
		dayNight.colors = Gradient(new Color(0.1f, 0.1f, 0.3f), new Color(1f, 0.9f, 0.7f));
		dayNight.directionalLightColors = Gradient(new Color(0.3f, 0.3f, 0.6f), new Color(1f, 0.95f, 0.8f));
		dayNight.lightRays = Enumerable.Range(1, 3).Select(i =>
		{
			GameObject hour = Scenes.Obj("Rayons " + i, level1, near1);
			SpriteRenderer ray = Scenes.Obj<SpriteRenderer>("Rayon", hour.transform, near1);
			Scenes.Add<LightrayController>(ray.gameObject);
			ray.enabled = false;
			hour.SetActive(false);
			return hour;
		}).ToArray();

		GameObject lamp = Scenes.Obj("Reverbere", level1, near1);
		Scenes.Add<ReverbereTest>(lamp);
		foreach (string light in new[] { "halo", "Lumière lampe", "Point light", "Spotlight" })
			Scenes.Obj(light, lamp.transform, near1);

		// A train crossing behind the first level of play only, its smoke hidden in the tunnels.
		StarTrainsManager trains = Scenes.Obj<StarTrainsManager>("Trains");
		trains.startLevel = 1;
		trains.endLevel = 1;
		trains.railStart = new Vector3(level1.position.x - 10f, -1f, 8f);
		trains.railStop = new Vector3(level1.position.x + 10f, -1f, 8f);
		trains.tunnels = new[] { new Tunnel { tunnelStart = new Vector3(level1.position.x - 2f, -1f, 8f), tunnelEnd = new Vector3(level1.position.x + 2f, -1f, 8f) },
			new Tunnel { tunnelStart = new Vector3(level1.position.x + 8f, -1f, 8f), tunnelEnd = new Vector3(level1.position.x + 9f, -1f, 8f) } };
		trains.trainSpeed = 0.1f;
		trains.trainGenerationFrenquency = 15f;
		StarTrainController train = Scenes.Obj<StarTrainController>("Train", trains.transform, trains.railStart);
		train.wagons = new[] { Scenes.Obj("Wagon 1", train.transform).transform, Scenes.Obj("Wagon 2", train.transform).transform };
		train.angleCurve = AnimationCurve.Linear(0f, -1f, 2f, 1f);
		train.smokePS = Scenes.Obj<ParticleSystem>("Fumee", train.transform, trains.railStart);
		trains.train = train;

		// A planet spinning at the scene's root and its moon orbiting it.
		PlanetController planet = Scenes.Obj<PlanetController>("Planete", null, near2);
		planet.rotationAxis = Vector3.up;
		Scenes.Obj<MeshRenderer>("Modele planete", planet.transform, near2);
		PlanetController moon = Scenes.Obj<PlanetController>("Lune", planet.transform, near2 + new Vector3(2f, 0f, 0f));
		moon.rotationAxis = Vector3.up;
		Scenes.Obj<MeshRenderer>("Modele lune", moon.transform, moon.transform.position);

		// Gusts along x through the first level: grass sways, a flag is pushed.
		WindSource wind = Scenes.Obj<WindSource>("Vent", null, level1.position + new Vector3(-6f, 0f, 3f));
		wind.windDirection = Vector3.right;
		wind.windSpeed = 2f;
		wind.levelRoot = level1.gameObject;
		Scenes.Obj<WindTarget>("Herbes", level1, level1.position + new Vector3(-2f, 0f, 3f)).transform.localEulerAngles = new Vector3(0f, 30f, 0f);
		Scenes.Add<Rigidbody>(Scenes.Obj<WindTarget>("Drapeau", level1, level1.position + new Vector3(2f, 0f, 3f)).gameObject);

		Scenes.Obj<LampionController>("Lampion", level1, near1);
		Scenes.Obj<ClockHandsController>("Aiguille", level2, near2).rotation = new Vector3(0f, 0f, 1f);
		Scenes.Obj<FloatingBlock>("Bloc flottant", level2, near2);
		Scenes.Obj<LightFlickering>("Lueur", level1, near1);

		ShineTargetsController shines = Scenes.Obj<ShineTargetsController>("Scintillements", level2, near2);
		for (int i = 1; i <= 2; i++)
			Scenes.Obj("Cible " + i, shines.transform, near2 + new Vector3(i, 0f, 0f), "ShineTarget");
		shines.starPS = new[] { WorldScenes.Particles("Scintillement 1", shines.transform), WorldScenes.Particles("Scintillement 2", shines.transform) };

		BackgroundStarController star = Scenes.Obj<BackgroundStarController>("Etoile", level2, near2);
		star.sprite = Scenes.Add<SpriteRenderer>(star.gameObject);
		star.haloPS = WorldScenes.Particles("Halo", star.transform);
		star.shineCurve = new AnimationCurve(new Keyframe(0f, 0.2f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0.2f));
		star.shineLength = 1f;
		star.rangeMin = 2f;
		star.rangeMax = 4f;

		GameObject reflections = Scenes.Obj("Reflets", level1, near1);
		Scenes.Add<WaterReflectionController>(reflections);
		WorldScenes.Particles("Reflet 1", reflections.transform);
		WorldScenes.Particles("Reflet 2", reflections.transform);

		Scenes.Obj<TempleFogManager>("Brume", level2, near2).fogLayer = Prefab("Couche de brume");

		GameObject candles = Scenes.Obj("Bougies", level2, near2);
		Scenes.Obj("Lueurs", candles.transform, near2);
		CandleController candle = Scenes.Obj<CandleController>("Bougie", candles.transform, near2);
		candle.flamePrefab = Prefab("Flamme");
		candle.lightPrefab = Prefab("Lueur de bougie");

		Scenes.Obj<IceLightRotater>("Lumiere glace", level2, near2).speedCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

		GameObject cascade = Scenes.Obj("Cascade", level2, near2);
		Scenes.Add<CascadeController>(cascade);
		Scenes.Add<SortingLayerExposed>(cascade);
		Scenes.Add<MeshRenderer>(cascade);
		Scenes.Add<SetRenderQueue>(cascade);

		// Small components: a mesh whose UVs are offset into a texture's corner, the tk2d demo spin and reload
		// (what the demo's buttons send: SpinLeft, SpinRight, StopSpinning, Reload).
		MeshFilter filter = Scenes.Obj<MeshFilter>("Uv", level2, near2);
		filter.sharedMesh = new Mesh { uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 1f) } };
		UvOffseter offseter = Scenes.Add<UvOffseter>(filter.gameObject);
		offseter.pixelSpace = new Rect(256f, 0f, 256f, 256f);

		GameObject demo = Scenes.Obj("tk2dDemo", level1, near1);
		Scenes.Add<tk2dDemoButtonController>(demo);
		Scenes.Add<tk2dDemoReloadController>(demo);
	}

	static Gradient Gradient(Color from, Color to)
	{
		Gradient gradient = new Gradient();
		gradient.SetKeys(new[] { new GradientColorKey(from, 0f), new GradientColorKey(to, 1f) }, new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
		return gradient;
	}

	// A prefab: an object out of the scene, copied by the scripts.
	static GameObject Prefab(string name)
	{
		GameObject go = Scenes.Obj(name);
		Host.RegisterResource("Prefabs/" + name, go);
		return go;
	}
}
