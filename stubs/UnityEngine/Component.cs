// Stand-in for Unity's engine (UnityEngine.Component, Behaviour, MonoBehaviour, SendMessage): no engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;
		[NonSerialized] internal bool on;   // OnEnable called (enabled, awake and active)

		public GameObject gameObject
		{
			get { return gameObjectField; }
		}

		public Transform transform
		{
			get { return gameObjectField.transform; }
		}

		public override string name
		{
			get { return gameObjectField.name; }
			set { gameObjectField.name = value; }
		}

		public string tag
		{
			get { return gameObjectField.tag; }
			set { gameObjectField.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return gameObjectField.tag == tag;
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

		public Camera camera
		{
			get { return GetComponent<Camera>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public T GetComponent<T>()
		{
			return gameObjectField.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObjectField.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectField.GetComponentsInChildren<T>();
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObjectField.BroadcastMessage(methodName, value, options);
		}

		// Engine components hook in here: enabled on an active object (playOnAwake), disabled, each step while in Host.playing.
		internal virtual void EngineEnable()
		{
		}

		internal virtual void EngineDisable()
		{
		}

		internal virtual void EngineTick(float dt)
		{
		}
	}

	public class Behaviour : Component
	{
		bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value)
					return;
				enabledField = value;
				Host.RefreshOne(gameObjectField, this);
			}
		}

	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

	}

	// Calls script methods by name (Awake, Update, OnTriggerEnter, SendMessage...), found by reflection.
	static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		// With an argument, the overload that takes one is preferred; without, the one that takes none.
		internal static MethodInfo Find(Type type, string name, bool withArg = false)
		{
			if (cache.TryGetValue((type, name, withArg), out MethodInfo m))
				return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters)
					{
						m = mi;
						if (mi.GetParameters().Length == (withArg ? 1 : 0))
							break;
					}
			cache[(type, name, withArg)] = m;
			return m;
		}

		// Calls the method if the script has it; exceptions are logged, as Unity does, and kept in Host.Errors.
		internal static bool Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name, arg != null);
			if (m == null)
				return false;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Host.ReportError(e.InnerException, mb.GetType().Name + "." + name);
			}
			return true;
		}

		// SendMessage: every script of an active object, enabled or not (as Unity does).
		internal static bool Send(GameObject go, string name, object arg)
		{
			bool received = false;
			if (!go.activeInHierarchy)
				return false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed)
					received |= Call(mb, name, arg);
			return received;
		}
	}
}
