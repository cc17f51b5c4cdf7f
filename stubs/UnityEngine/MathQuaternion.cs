// Stand-in for Unity's engine (UnityEngine.Quaternion): Unity's Euler order (Z, then X, then Y), angles read back in [0, 360).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>
		/// Only a getter here; Unity's eulerAngles also has a setter that rebuilds the rotation
		/// from the three angles.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// Unity applies z first, then x, then y: Euler = Y * X * Z.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		static Vector3 ToEuler(Quaternion q)
		{
			q = Normalize(q);
			float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
			float m02 = 2f * (q.x * q.z + q.w * q.y);
			float m10 = 2f * (q.x * q.y + q.w * q.z);
			float m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
			float m12 = 2f * (q.y * q.z - q.w * q.x);
			float m20 = 2f * (q.x * q.z - q.w * q.y);
			float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
			double ex, ey, ez;
			if (Math.Abs(m12) < 0.999999f)
			{
				ex = Math.Asin(-m12);
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			else
			{
				// Gimbal lock: the roll is folded into the yaw.
				ex = m12 < 0f ? Math.PI / 2 : -Math.PI / 2;
				ey = Math.Atan2(-m20, m00);
				ez = 0;
			}
			return new Vector3(Wrap360(ex), Wrap360(ey), Wrap360(ez));
		}

		static float Wrap360(double radians)
		{
			float a = (float)(radians * (180.0 / Math.PI));
			if (a == 0f)
			{
				// no -0
				return 0f;
			}
			if (a < 0f)
			{
				a += 360f;
			}
			if (a >= 360f)
			{
				a -= 360f;
			}
			return a;
		}

		static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(Dot(q, q));
			if (m < Mathf.Epsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		public static Quaternion Inverse(Quaternion q)
		{
			float n = Dot(q, q);
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v + 2w (u x v) + 2 u x (u x v), u the vector part
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}
}
