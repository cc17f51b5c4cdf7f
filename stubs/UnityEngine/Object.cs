// Stand-in for Unity's engine (UnityEngine.Object): null rules, Instantiate, Destroy; no engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal readonly int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool destroyPending;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return destroyed;
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return id;
		}

		// Assets (materials, meshes...) are copied field by field.
		internal virtual Object CopyAsset()
		{
			return (Object)MemberwiseClone();
		}

		// The copy is a root at the original's world position and rotation.
		public static Object Instantiate(Object original)
		{
			// Unity throws ArgumentException for a null or destroyed original; this stub has no
			// such check, so null ends in a NullReferenceException and a destroyed original is
			// copied like a live one.
			if (original is GameObject || original is Component)
			{
				var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				Cloner.CloneGameObject(original as GameObject ?? ((Component)original).gameObject, map);
				return map[original];
			}
			Object copy = original.CopyAsset();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Destroyed at the end of the frame (OnDisable, OnDestroy).
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyPending)
				return;
			obj.destroyPending = true;
			Host.pendingDestroys.Add(obj);
		}
	}

	// Deep copy of a GameObject hierarchy, remapping references into the copy (Unity's serialization rules).
	static class Cloner
	{
		internal static void CloneGameObject(GameObject original, Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy;
			using (Host.HoldAwake())
			{
				copy = CopyTree(original, null, map, pairs);
				copy.name = original.name + "(Clone)";
				copy.transform.position = original.transform.position;
				copy.transform.rotation = original.transform.rotation;
				foreach (var p in pairs)
					CopyFields(p.Key, p.Value, map, typeof(Component));
			}
			Host.Refresh(copy);
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.tag = src.tag;
			go.activeSelfField = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			if (parent != null)
				go.transform.SetParentRaw(parent);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (Transform child in src.transform.children.ToArray())
				CopyTree(child.gameObject, go.transform, map, pairs);
			return go;
		}

		static bool IsEngine(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type stop, int depth = 0)
		{
			for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
			{
				bool engine = IsEngine(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)))
						continue;
					// Unity skips readonly fields and structs without [Serializable]; this filter
					// takes public readonly fields and any value type, so the clone gets the
					// source's values where Unity would leave what the clone's constructor set.
					if (!engine && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
						continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v is Delegate || v.GetType().IsValueType)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out Object m) ? m : o;
			if (depth > 8)
				return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				if (a.Rank != 1)
					return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IDictionary d)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in d)
					nd[e.Key] = CopyValue(e.Value, map, depth + 1);
				return nd;
			}
			if (v is IList l && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in l)
					nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (t.Namespace == "System.Collections.Generic")
				return Activator.CreateInstance(t, v);
			if (t.IsClass && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null)
					n = ctor.Invoke(null);
				CopyFields(v, n, map, null, depth + 1);
				return n;
			}
			return v;
		}
	}
}
