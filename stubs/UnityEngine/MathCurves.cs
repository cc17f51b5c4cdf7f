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
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0)
			{
				return 0f;
			}
			if (time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			for (int i = 1; i < m_Keys.Length; i++)
			{
				if (time <= m_Keys[i].time)
				{
					Keyframe a = m_Keys[i - 1], b = m_Keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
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

		public GradientColorKey[] colorKeys
		{
			get { return (GradientColorKey[])m_ColorKeys.Clone(); }
			set
			{
				m_ColorKeys = (GradientColorKey[])value.Clone();
				Array.Sort(m_ColorKeys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public GradientAlphaKey[] alphaKeys
		{
			get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
			set
			{
				m_AlphaKeys = (GradientAlphaKey[])value.Clone();
				Array.Sort(m_AlphaKeys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		// Colour from the colour keys, alpha from the alpha keys, each linear between its keys.
		public Color Evaluate(float time)
		{
			Color c = Color.white;
			int n = m_ColorKeys.Length;
			if (n > 0)
			{
				c = m_ColorKeys[n - 1].color;
				if (time <= m_ColorKeys[0].time)
				{
					c = m_ColorKeys[0].color;
				}
				else
				{
					for (int i = 1; i < n; i++)
					{
						if (time <= m_ColorKeys[i].time)
						{
							GradientColorKey a = m_ColorKeys[i - 1], b = m_ColorKeys[i];
							c = Color.Lerp(a.color, b.color, (time - a.time) / (b.time - a.time));
							break;
						}
					}
				}
			}
			float alpha = 1f;
			n = m_AlphaKeys.Length;
			if (n > 0)
			{
				alpha = m_AlphaKeys[n - 1].alpha;
				if (time <= m_AlphaKeys[0].time)
				{
					alpha = m_AlphaKeys[0].alpha;
				}
				else
				{
					for (int i = 1; i < n; i++)
					{
						if (time <= m_AlphaKeys[i].time)
						{
							GradientAlphaKey a = m_AlphaKeys[i - 1], b = m_AlphaKeys[i];
							alpha = Mathf.Lerp(a.alpha, b.alpha, (time - a.time) / (b.time - a.time));
							break;
						}
					}
				}
			}
			return new Color(c.r, c.g, c.b, alpha);
		}
	}
}
