// Stand-in for Unity's engine (Collider, SphereCollider, BoxCollider, CapsuleCollider, Rigidbody, ForceMode):
// no simulation. Colliders are taken as spheres for trigger overlaps and for the mouse ray (OnMouse*).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		public bool isTrigger;

		internal virtual float LocalRadius
		{
			get { return 0.5f; }
		}

		// Centred on the transform.
		internal Vector3 WorldCenter
		{
			get { return transform.position; }
		}

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return LocalRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

	}

	// A sphere or a capsule: its radius.
	public abstract class RoundCollider : Collider
	{
		public float radius = 0.5f;

		internal override float LocalRadius
		{
			get { return radius; }
		}
	}

	public sealed class SphereCollider : RoundCollider
	{
	}

	public sealed class CapsuleCollider : RoundCollider
	{
	}

	// Its default unit cube, taken as a sphere of radius 0.5.
	public sealed class BoxCollider : Collider
	{
	}

	public enum ForceMode
	{
		Force,
		VelocityChange = 2
	}

	// Keeps its velocities; nothing moves by itself. Its mass is 1.
	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		static Vector3 Change(Vector3 v, ForceMode mode)
		{
			return mode == ForceMode.Force ? v * Time.deltaTime : v;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				velocity += Change(force, mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic)
				angularVelocity += Change(torque, mode);
		}
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		static Collider pressed;

		static List<Collider> LiveColliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Host.objects)
				if (go.IsLive)
					foreach (Component c in go.components)
						if (c is Collider col && col.enabled && !col.destroyed)
							list.Add(col);
			return list;
		}

		// Trigger enter/exit between spheres, one of them a trigger. A pair that stops counting because a collider was
		// disabled, deactivated or destroyed is dropped without OnTriggerExit, as in Unity.
		internal static void StepTriggers()
		{
			List<Collider> live = LiveColliders();
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in live)
				if (a.isTrigger)
					foreach (Collider b in live)
						if (b != a && (!b.isTrigger || a.id < b.id))
						{
							float r = a.WorldRadius + b.WorldRadius;
							if ((a.WorldCenter - b.WorldCenter).sqrMagnitude < r * r)
								now.Add(a.id < b.id ? (a, b) : (b, a));
						}
			var liveSet = new HashSet<Collider>(live);
			foreach ((Collider a, Collider b) in overlaps)
				if (!now.Contains((a, b)) && liveSet.Contains(a) && liveSet.Contains(b))
					Pair(a, b, "OnTriggerExit");
			var old = overlaps;
			overlaps = now;
			foreach ((Collider a, Collider b) in now)
				if (!old.Contains((a, b)))
					Pair(a, b, "OnTriggerEnter");
		}

		static void Pair(Collider a, Collider b, string message)
		{
			if (a.gameObject.IsLive && b.gameObject.IsLive)
			{
				Messages.Send(a.gameObject, message, b);
				Messages.Send(b.gameObject, message, a);
			}
		}

		// The enabled non-trigger collider that the ray from Camera.main through the mouse meets first.
		static Collider Pick()
		{
			Camera cam = Camera.main;
			if (cam == null)
				return null;
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			Collider best = null;
			float bestT = float.MaxValue;
			foreach (Collider c in LiveColliders())
			{
				if (c.isTrigger)
					continue;
				Vector3 l = c.WorldCenter - ray.origin;
				float tca = Vector3.Dot(l, ray.direction);
				float d2 = l.sqrMagnitude - tca * tca, r = c.WorldRadius;
				if (d2 > r * r)
					continue;
				float thc = Mathf.Sqrt(r * r - d2);
				if (tca + thc < 0f)
					continue;
				float t = Mathf.Max(0f, tca - thc);
				if (t < bestT)
				{
					bestT = t;
					best = c;
				}
			}
			return best;
		}

		internal static void StepMouse()
		{
			if (Input.GetMouseButtonDown(0))
			{
				pressed = Pick();
				if (pressed != null)
					Messages.Send(pressed.gameObject, "OnMouseDown", null);
			}
			else if (Input.GetMouseButton(0) && pressed)
				Messages.Send(pressed.gameObject, "OnMouseDrag", null);
			if (Input.GetMouseButtonUp(0) && pressed)
			{
				Collider c = pressed;
				pressed = null;
				Messages.Send(c.gameObject, "OnMouseUp", null);
				if (Pick() == c)
					Messages.Send(c.gameObject, "OnMouseUpAsButton", null);
			}
		}

		internal static void Reset()
		{
			overlaps.Clear();
			pressed = null;
		}
	}
}
