// Stand-in for Unity's engine (Time, Application, Screen, PlayerPrefs, Resources, Debug, QualitySettings,
// RenderSettings): no engine, only what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// Advanced only by the host's step, so realtimeSinceStartup runs with game time here, not
		/// with the wall clock as in Unity.
		/// </summary>
		internal static void Advance(float dt)
		{
			deltaTime = dt;
			time += dt;
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;

		public static void LoadLevel(string name)
		{
			Host.RequestLoad(name);
		}

		public static void LoadLevel(int index)
		{
			Host.RequestLoad(Host.BuildScenes[index]);
		}

		public static void Quit()
		{
			if (!Host.QuitRequested)
				Host.Trace("quit");
			Host.QuitRequested = true;
		}

		public static string persistentDataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				// Taken from an environment variable or else a temporary folder, unlike Unity,
				// which gives a folder the platform fixes for the application.
				return string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "unity-standin") : env;
			}
		}
	}

	// Set by the host (Host.SetScreen); dpi is 0 when unknown, as on platforms that cannot tell.
	public static class Screen
	{
		/// <summary>
		/// Settable here, unlike Unity, where width and height are read-only.
		/// </summary>
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; }
	}

	// In memory only.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
		}

	}

	// Assets the host registered with Host.RegisterResource.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			return Host.resources.TryGetValue(path, out Object o) && o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	// Errors go to standard error.
	public static class Debug
	{
		public static void LogError(object message)
		{
			Console.Error.WriteLine("error: " + message);
		}
	}

	public static class QualitySettings
	{
		internal static int level = 3;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			level = index;
			Host.Trace("quality " + index);
		}

		public static int GetQualityLevel()
		{
			return level;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
