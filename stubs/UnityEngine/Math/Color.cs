// Stand-in for the Unity engine's Color, Color32 and Gradient (UnityEngine).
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
		public static Color green => new Color(0, 1, 0);
		public static Color blue => new Color(0, 0, 1);
		public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
		public static Color cyan => new Color(0, 1, 1);
		public static Color magenta => new Color(1, 0, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public static Color grey => gray;
		public static Color clear => new Color(0, 0, 0, 0);

		public static Color Lerp(Color x, Color y, float t) => LerpUnclamped(x, y, Mathf.Clamp01(t));
		public static Color LerpUnclamped(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);

		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
		public static Color operator *(Color x, float f) => new Color(x.r * f, x.g * f, x.b * f, x.a * f);
		public static Color operator *(float f, Color x) => x * f;
		public static Color operator /(Color x, float f) => new Color(x.r / f, x.g / f, x.b / f, x.a / f);

		// Approximate equality, as the engine compares colors.
		public static bool operator ==(Color x, Color y) => Math.Abs(x.r - y.r) < 1e-5f && Math.Abs(x.g - y.g) < 1e-5f && Math.Abs(x.b - y.b) < 1e-5f && Math.Abs(x.a - y.a) < 1e-5f;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");

		public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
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

	public enum GradientMode { Blend, Fixed }

	// Colour and alpha keys, each blended linearly between neighbouring key times (or stepped in Fixed mode).
	[Serializable]
	public class Gradient
	{
		GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		public GradientMode mode;

		public GradientColorKey[] colorKeys
		{
			get { return (GradientColorKey[])m_ColorKeys.Clone(); }
			set { m_ColorKeys = (GradientColorKey[])value.Clone(); Array.Sort(m_ColorKeys, (p, q) => p.time.CompareTo(q.time)); }
		}

		public GradientAlphaKey[] alphaKeys
		{
			get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
			set { m_AlphaKeys = (GradientAlphaKey[])value.Clone(); Array.Sort(m_AlphaKeys, (p, q) => p.time.CompareTo(q.time)); }
		}

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		public Color Evaluate(float time)
		{
			Color c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => m_ColorKeys[i].color, time, Color.white);
			c.a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Color(0, 0, 0, m_AlphaKeys[i].alpha), time, Color.white).a;
			return c;
		}

		Color Sample(int n, Func<int, float> t, Func<int, Color> v, float time, Color none)
		{
			if (n == 0) return none;
			if (time <= t(0)) return v(0);
			for (int i = 1; i < n; i++)
			{
				if (time > t(i)) continue;
				if (mode == GradientMode.Fixed) return v(i);
				float span = t(i) - t(i - 1);
				return Color.LerpUnclamped(v(i - 1), v(i), span > 0 ? (time - t(i - 1)) / span : 1f);
			}
			return v(n - 1);
		}
	}
}
