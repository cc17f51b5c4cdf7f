// Stand-in for Unity's engine (UnityEngine.AnimationCurve, Keyframe, Gradient and its keys): keys evaluated linearly, ends clamped.
using System;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			return Keys.Between(Array.ConvertAll(m_Keys, k => k.time), time, (i, j, t) => Mathf.Lerp(m_Keys[i].value, m_Keys[j].value, t), 0f);
		}
	}

	static class Keys
	{
		// Calls lerp with the keys i and j around time (times sorted) and the fraction between them; the end keys
		// hold outside; none without keys.
		internal static T Between<T>(float[] times, float time, Func<int, int, float, T> lerp, T none)
		{
			int n = times.Length;
			if (n == 0)
				return none;
			if (time <= times[0])
				return lerp(0, 0, 0f);
			for (int i = 1; i < n; i++)
				if (time <= times[i])
					return lerp(i - 1, i, (time - times[i - 1]) / (times[i] - times[i - 1]));
			return lerp(n - 1, n - 1, 0f);
		}
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time)
		{
			this.color = col;
			this.time = time;
		}
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}

	public class Gradient
	{
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			m_ColorKeys = (GradientColorKey[])colorKeys.Clone();
			Array.Sort(m_ColorKeys, (x, y) => x.time.CompareTo(y.time));
			m_AlphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
			Array.Sort(m_AlphaKeys, (x, y) => x.time.CompareTo(y.time));
		}

		// Colour from the colour keys, alpha from the alpha keys, each linear between its keys.
		public Color Evaluate(float time)
		{
			Color c = Keys.Between(Array.ConvertAll(m_ColorKeys, k => k.time), time, (i, j, t) => Color.Lerp(m_ColorKeys[i].color, m_ColorKeys[j].color, t), Color.white);
			c.a = Keys.Between(Array.ConvertAll(m_AlphaKeys, k => k.time), time, (i, j, t) => Mathf.Lerp(m_AlphaKeys[i].alpha, m_AlphaKeys[j].alpha, t), 1f);
			return c;
		}
	}
}
