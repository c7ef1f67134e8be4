// Stand-in for DOTween's easing (DG.Tweening.Ease): the named curves, evaluated with the usual formulas.
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Unset, Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce,
		Flash
	}

	internal static class EaseCurve
	{
		// t in 0..1 gives the eased position (0 at the start, 1 at the end; some curves overshoot).
		internal static float Evaluate(Ease e, float t)
		{
			switch (e)
			{
				case Ease.Linear: return t;
				// Unset always becomes OutQuad here; DOTween uses its settable default ease, which
				// is OutQuad unless changed.
				case Ease.Unset: e = Ease.OutQuad; break;
				case Ease.Flash: return MathF.Abs(MathF.Sin(2.5f * MathF.PI * t)); // two blinks, then on
			}
			int n = (int)e - (int)Ease.InSine, family = n / 3;
			switch (n % 3)
			{
				case 0: return In(family, t);
				case 1: return 1f - In(family, 1f - t);
				default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
			}
		}

		static float In(int family, float t)
		{
			switch (family)
			{
				case 0: return 1f - MathF.Cos(t * MathF.PI / 2f);
				case 1: case 2: case 3: case 4: return MathF.Pow(t, family + 1);
				case 5: return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
				case 6: return 1f - MathF.Sqrt(1f - t * t);
				case 7: return t <= 0f || t >= 1f ? t : -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((10f * t - 10.75f) * 2f * MathF.PI / 3f);
				// Back overshoot is fixed at 1.70158 here; DOTween lets each tween set its own.
				case 8: return t * t * (2.70158f * t - 1.70158f);
				default: return 1f - BounceOut(1f - t);
			}
		}

		static float BounceOut(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1f / d) return k * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}
	}
}
