// Stand-in for Unity's engine (UnityEngine.Transform, RectTransform, Space): no engine, only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] Transform parentField;
		Vector3 localPositionField;
		Quaternion localRotationField = Quaternion.identity;
		Vector3 localScaleField = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return localPositionField; }
			set { localPositionField = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationField; }
			set { localRotationField = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleField; }
			set { localScaleField = value; }
		}

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		// Unity's Z, X, Y order, each angle read back in [0, 360).
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotationField.eulerAngles; }
			set { localRotationField = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// Multiplies the parent's lossyScale and this localScale axis by axis, with no regard
			// for any rotation between them; Unity's lossyScale does take parent rotations into
			// account, so the two agree only when the axes line up.
			get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value); }
		}

		public Transform root
		{
			get { return parentField == null ? this : parentField.root; }
		}

		// The world position, rotation and scale stay.
		public void SetParent(Transform newParent)
		{
			if (newParent == parentField)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			SetParentRaw(newParent);
			if (newParent != null && !newParent.gameObject.inScene)
				Host.LeaveScene(gameObject);
			position = pos;
			rotation = rot;
			Vector3 ps = parentField == null ? Vector3.one : parentField.lossyScale;
			localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			Host.Refresh(gameObject);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		internal void SetParentRaw(Transform newParent)
		{
			if (parentField != null)
				parentField.children.Remove(this);
			parentField = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		internal void CopyLocal(Transform src)
		{
			localPositionField = src.localPositionField;
			localRotationField = src.localRotationField;
			localScaleField = src.localScaleField;
			if (this is RectTransform rt && src is RectTransform srt)
				rt.CopyRect(srt);
		}

		// A RectTransform replacing this transform on the same object.
		internal void TakeOver(Transform old)
		{
			CopyLocal(old);
			parentField = old.parentField;
			if (parentField != null)
				parentField.children[parentField.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children)
				c.parentField = this;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotationField * Vector3.Scale(localScaleField, p) + localPositionField;
			return parentField == null ? v : parentField.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentField != null)
				p = parentField.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotationField) * (p - localPositionField);
			return new Vector3(Div(v.x, localScaleField.x), Div(v.y, localScaleField.y), Div(v.z, localScaleField.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
				localRotationField = localRotationField * q;
			else
				rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Rotate(new Vector3(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
				axis = TransformDirection(axis);
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}

		// A child by name, or a path "a/b/c" below this transform.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part && !c.destroyed);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.parentField)
				if (t == parent)
					return true;
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	// UI transform. No layout: anchoredPosition is the local position's x and y (anchors at the parent's pivot).
	public sealed class RectTransform : Transform
	{
		Vector2 sizeDeltaField = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		internal void CopyRect(RectTransform src)
		{
			sizeDeltaField = src.sizeDeltaField;
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta
		{
			get { return sizeDeltaField; }
			set { sizeDeltaField = value; }
		}

		// The pivot is the centre.
		public Vector2 offsetMin
		{
			get { return anchoredPosition - sizeDeltaField * 0.5f; }
			set
			{
				Vector2 d = value - offsetMin;
				sizeDeltaField -= d;
				anchoredPosition += d * 0.5f;
			}
		}
	}
}
