// Stand-in for Unity's engine (UnityEngine.GameObject): no engine, only what the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfField = true;
		[NonSerialized] internal bool inScene = true;   // false for prefabs registered as resources
		Transform transformField;

		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transformField = rect ? new RectTransform() : new Transform();
			Attach(transformField);
			Host.objects.Add(this);
			foreach (Type t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform))
					AddComponent(t);
		}

		public Transform transform
		{
			get { return transformField; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		// Unity 4 shortcuts.
		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public bool activeSelf
		{
			get { return activeSelfField; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transformField; t != null; t = t.parent)
					if (!t.gameObject.activeSelfField)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value)
				return;
			activeSelfField = value;
			// The show and hide trace is host output that has no Unity counterpart; prefabs and
			// scenes being built or loaded write none.
			if (inScene && !Host.Building)
				Host.Trace((value ? "show " : "hide ") + name);
			Host.Refresh(this);
		}

		internal void Attach(Component c)
		{
			c.gameObjectField = this;
			components.Add(c);
			if (c is MonoBehaviour mb && inScene)
				Host.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (!(transformField is RectTransform))
				{
					var rt = new RectTransform();
					rt.gameObjectField = this;
					rt.TakeOver(transformField);
					components[components.IndexOf(transformField)] = rt;
					transformField = rt;
				}
				return transformField;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Host.RefreshOne(this, c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			object c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)c;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		// Depth first, this object first; objects inactive in the hierarchy are skipped unless includeInactive.
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(transformField, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			GameObject go = t.gameObject;
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T x)
					list.Add(x);
			foreach (Transform child in t.children)
				Collect(child, includeInactive, list);
		}

		public void SendMessage(string methodName, object value)
		{
			if (!Messages.Send(this, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// This object and its children active in the hierarchy.
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Transform t in GetComponentsInChildren<Transform>())
				received |= Messages.Send(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver on " + name);
		}

		// Active scene objects only.
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in Host.objects.ToArray())
					if (go.IsLive && go.transform.parent == null && go.name == parts[0])
					{
						Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Host.objects)
				if (go.IsLive && go.name == name)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// Gives an empty array for a tag that no live object has, even a tag that is not
			// defined, unlike Unity, which throws for an undefined tag.
			return Host.objects.FindAll(go => go.IsLive && go.tag == tag).ToArray();
		}

		internal bool IsLive
		{
			get { return !destroyed && inScene && activeInHierarchy; }
		}
	}
}
