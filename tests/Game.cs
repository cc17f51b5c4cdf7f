// Shared helpers of the tests: a fresh stand-in and save folder per test, the player's commands, the trace.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	readonly string saves = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fugue-tests-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> trace = new List<string>();

	protected Game()
	{
		Directory.CreateDirectory(saves);
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saves);
		Scenes.Start();
		Host.TraceOn = true;
		Host.TraceWriter = trace.Add;
	}

	public void Dispose()
	{
		Program.Execute("release");
		Directory.Delete(saves, true);
		// No script threw on the way.
		Assert.Empty(Host.Errors);
	}

	// The player's commands, as typed into the example host.
	protected void Play(params string[] commands)
	{
		foreach (string command in commands)
			Assert.True(Program.Execute(command), command);
	}

	protected static GameObject Find(string name)
	{
		GameObject go = Scenes.Find(name);
		Assert.True(go != null, "no object " + name);
		return go;
	}

	protected static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	protected bool Traced(string text)
	{
		return trace.Any(line => line.Contains(text));
	}

	// What the trace says, without the times, of the lines that start so.
	protected string[] Said(string start)
	{
		return trace.Select(line => line.Substring(line.IndexOf("] ") + 2)).Where(line => line.StartsWith(start)).ToArray();
	}

	protected int Count(string text)
	{
		return trace.Count(line => line.EndsWith(text));
	}

	// Waits, a frame at a time, until the trace shows the text.
	protected void Until(string text, float seconds = 10f)
	{
		for (float t = 0f; !Traced(text); t += 1f / 60f)
		{
			Assert.True(t < seconds, "no " + text);
			Play("wait 0.0167");
		}
	}

	// Opens a world's scene at a level, as the world choice leaves it, and lets Fugue come down; the trace starts anew.
	protected void Open(string scene, int world, int level)
	{
		trace.Clear();
		PlayerPrefs.SetInt("CurrentWorld", world);
		PlayerPrefs.SetInt("StartLevel", level);
		Play("load \"" + scene + "\"", "wait 4.5");
	}

	// Opens a Normal world of the example host's builder with the given rule and levels of play, at level 1.
	protected void OpenWorld(WorldManager.SpecialRules rule, params WorldScenes.LevelLayout[] levels)
	{
		Host.SceneLoader = name => WorldScenes.BuildWorld(WorldManager.WorldType.Normal, rule, levels);
		Open("test", 1, 1);
	}

	// A level: floor from (-3, -2) to (3, 2), Fugue on (-3, 0), fixed bells (1, 2, ... in this order) and other items.
	protected static WorldScenes.LevelLayout Layout(string pattern, params (int x, int z, GameplayItem.Type type)[] items)
	{
		return new WorldScenes.LevelLayout
		{
			left = -3, right = 3, bottom = -2, top = 2, fugueX = -3, fugueZ = 0, pattern = pattern,
			items = items.Select(i => new WorldScenes.ItemLayout { x = i.x, z = i.z, type = i.type }).ToArray()
		};
	}

	// The end of Fugue's descent (an animation event) rings the pattern of level of play n ("Niveau n"); control
	// comes after it.
	protected void RingPattern(int level, int steps)
	{
		Play("send \"Niveau " + level + "/Fugue/Modele\" TriggerPattern", "wait " + (0.6f * steps + 0.7f).ToString(CultureInfo.InvariantCulture));
	}

	// The screen pixel of tile (x, z) of the level in view: the floor point (x, 0, z) from where the ray through the
	// screen's centre meets the floor, as the camera sees it.
	protected static string At(float x, float z)
	{
		Camera cam = Camera.main;
		Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		Vector3 centre = ray.GetPoint(-ray.origin.y / ray.direction.y);
		Vector3 p = cam.WorldToScreenPoint(centre + new Vector3(x, 0f, z));
		return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
	}

	// The screen pixel where an object is seen.
	protected static string On(string path)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Find(path).transform.position);
		return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
	}

	// A level's object's place (x, z) from the level's centre.
	protected static Vector2 Tile(string path)
	{
		Vector3 d = Find(path).transform.position - Find(path.Split('/')[0]).transform.position;
		return new Vector2((float)Math.Round(d.x, 2), (float)Math.Round(d.z, 2));
	}

	protected static int Saved(int world, int level)
	{
		return ES2.Load2DArray<int>("save?tag=mainWorlds")[world - 1, level - 1];
	}
}
