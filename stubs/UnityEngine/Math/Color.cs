// Stand-in for the Unity engine's Color and Gradient (UnityEngine).
using System;

namespace UnityEngine
{
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color red => new Color(1, 0, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color clear => new Color(0, 0, 0, 0);

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	// Colour keys and alpha keys, each blended linearly between neighbouring key times; white by default.
	[Serializable]
	public class Gradient
	{
		/// <summary>
		/// These white keys are the only ones a Gradient ever has here, since the stub offers no
		/// way to replace them, unlike Unity's colorKeys, alphaKeys and SetKeys.
		/// </summary>
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public Color Evaluate(float time)
		{
			Color c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, time);
			c.a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Color(0, 0, 0, m_AlphaKeys[i].alpha), time).a;
			return c;
		}

		static Color Sample(int n, Func<int, float> t, Func<int, Color> v, float time)
		{
			if (n == 0) return Color.white;
			if (time <= t(0)) return v(0);
			for (int i = 1; i < n; i++)
			{
				if (time > t(i)) continue;
				float span = t(i) - t(i - 1);
				return Color.Lerp(v(i - 1), v(i), span > 0 ? (time - t(i - 1)) / span : 1f);
			}
			return v(n - 1);
		}
	}
}
