// Host-only class (NOT Unity API) of the Unity stand-in: scene loading, the frame loop, input, trace.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		public static Action<string> SceneLoader;
		public static string[] BuildScenes = new string[0];
		public static bool TraceOn;
		public static Action<string> TraceWriter = Console.WriteLine;
		// Exceptions thrown by scripts' messages: logged (as Unity does) and kept here.
		public static readonly List<Exception> Errors = new List<Exception>();

		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int hold;
		static bool inStep, loading;
		static string pendingScene;

		// A scene being built or loaded (no show/hide trace).
		internal static bool Building
		{
			get { return hold > 0 || loading; }
		}

		public static void Trace(string text)
		{
			if (TraceOn)
				TraceWriter?.Invoke("[" + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + text);
		}

		internal static void ReportError(Exception e, string where)
		{
			Errors.Add(e);
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}

		internal static IDisposable HoldAwake()
		{
			hold++;
			return new Release();
		}

		sealed class Release : IDisposable
		{
			bool done;

			public void Dispose()
			{
				if (!done && hold > 0)
					hold--;
				done = true;
			}
		}

		// Brings a component's Awake/OnEnable/OnDisable up to date with its object's and its own state.
		internal static void RefreshOne(GameObject go, Component c)
		{
			if (hold > 0 || c.destroyed || go.destroyed || !go.inScene)
				return;
			var mb = c as MonoBehaviour;
			if (mb != null && !mb.awoken && go.activeInHierarchy)
			{
				mb.awoken = true;
				Messages.Call(mb, "Awake");
			}
			bool want = !c.destroyed && go.activeInHierarchy && (mb == null || mb.awoken) && (!(c is Behaviour b) || b.enabled);
			if (want == c.on)
				return;
			c.on = want;
			if (mb != null)
				Messages.Call(mb, want ? "OnEnable" : "OnDisable");
			else if (want)
				c.EngineEnable();
			else
				c.EngineDisable();
		}

		internal static void RefreshSelf(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				RefreshOne(go, c);
		}

		internal static void Refresh(GameObject go)
		{
			if (hold > 0)
				return;
			RefreshSelf(go);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				Transform[] all = go.GetComponentsInChildren<Transform>(true);
				foreach (Transform t in all)
					foreach (Component c in t.gameObject.components.ToArray())
						EndComponent(c);
				foreach (Transform t in all)
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components)
						c.destroyed = true;
				}
				go.transform.SetParentRaw(null);
				objects.RemoveAll(o => o.destroyed);
			}
			else if (obj is Transform)
				DestroyNow(((Transform)obj).gameObject);
			else if (obj is Component c)
			{
				EndComponent(c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void EndComponent(Component c)
		{
			if (c.on)
			{
				c.on = false;
				if (c is MonoBehaviour m)
					Messages.Call(m, "OnDisable");
				else
					c.EngineDisable();
			}
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken)
					Messages.Call(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
		}

		// Application.LoadLevel: at once outside a step, else at the end of the step.
		internal static void RequestLoad(string name)
		{
			if (inStep || loading)
				pendingScene = name;
			else
				LoadScene(name);
		}

		public static void LoadScene(string name)
		{
			loading = true;
			try
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.inScene && go.transform.parent == null)
						DestroyNow(go);
				Application.loadedLevel = Array.IndexOf(BuildScenes ?? new string[0], name);
				// Awake is held back while the scene is built (as the fields of a scene are set before Awake),
				// then Awake and OnEnable run on the active objects in creation order.
				using (HoldAwake())
					SceneLoader?.Invoke(name);
				Trace("scene " + name + " loaded");
				foreach (GameObject go in objects.ToArray())
					RefreshSelf(go);
			}
			finally
			{
				loading = false;
			}
			if (pendingScene != null && !inStep)
			{
				string next = pendingScene;
				pendingScene = null;
				LoadScene(next);
			}
		}

		// One frame of dt seconds.
		public static void Step(float dt)
		{
			inStep = true;
			try
			{
				Time.Advance(dt);
				Input.BeginStep();
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.on && !mb.started && !mb.destroyed)
					{
						mb.started = true;
						Messages.Call(mb, "Start");
					}
				// FixedUpdate runs exactly once per step, whatever dt is, unlike Unity, which runs
				// it zero or more times per frame at a fixed timestep.
				Each("FixedUpdate");
				Physics.StepTriggers();
				Physics.StepMouse();
				Each("Update");
				Each("LateUpdate");
				foreach (Component c in new List<Component>(playing))
					c.EngineTick(dt);
				while (pendingDestroys.Count > 0)
				{
					Object[] list = pendingDestroys.ToArray();
					pendingDestroys.Clear();
					foreach (Object o in list)
						DestroyNow(o);
				}
			}
			finally
			{
				inStep = false;
				Input.EndStep();
			}
			if (pendingScene != null)
			{
				string next = pendingScene;
				pendingScene = null;
				LoadScene(next);
			}
		}

		// Engine components that run by themselves (sounds, particles).
		internal static readonly HashSet<Component> playing = new HashSet<Component>(ReferenceEqualityComparer.Instance);

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.on && mb.started && !mb.destroyed)
					Messages.Call(mb, message);
		}

		// An asset for Resources.Load; a GameObject leaves the scene (a prefab).
		public static void RegisterResource(string path, Object asset)
		{
			resources[path] = asset;
			if (asset is GameObject go)
				LeaveScene(go);
		}

		// A prefab and everything below it: no messages, not found, kept across loads.
		internal static void LeaveScene(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.inScene = false;
				objects.Remove(t.gameObject);
				foreach (Component c in t.gameObject.components)
				{
					c.on = false;
					if (c is MonoBehaviour mb)
						behaviours.Remove(mb);
				}
			}
		}

		public static void SetMouse(float x, float y, bool button0)
		{
			Input.nextMouse = new Vector3(x, y, 0f);
			Input.nextButton = button0;
		}

		public static void PressKey(KeyCode key)
		{
			Input.nextKeys.Add(key);
		}

		public static void Scroll(float delta)
		{
			Input.nextScroll += delta;
		}

		public static void SetScreen(int width, int height, float dpi)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		// Tests: everything back to the start.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				DestroyNow(go);
			foreach (Object o in resources.Values)
				if (o is GameObject g)
					foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
						t.gameObject.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			pendingDestroys.Clear();
			resources.Clear();
			playing.Clear();
			Errors.Clear();
			hold = 0;
			inStep = loading = false;
			pendingScene = null;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.DeleteAll();
			QualitySettings.level = 3;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			Application.loadedLevel = -1;
		}
	}
}
