// Stand-in for DOTween's shortcut extensions (DG.Tweening): DOColor on a UI Graphic, DOScale and DORotate on a Transform.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			Color a = default(Color);
			return new Tweener(target, duration, () => a = target.color, v => target.color = v == 1f ? endValue
				: new Color(a.r + (endValue.r - a.r) * v, a.g + (endValue.g - a.g) * v, a.b + (endValue.b - a.b) * v, a.a + (endValue.a - a.a) * v));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 b = new Vector3(endValue, endValue, endValue), a = b;
			return new Tweener(target, duration, () => a = target.localScale, v => target.localScale = Lerp(a, b, v));
		}

		// Fast takes the short way round on each axis; FastBeyond360 keeps every full turn from start to end.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			Vector3 a = default(Vector3), b = endValue;
			return new Tweener(target, duration, () =>
			{
				a = target.eulerAngles;
				if (mode == RotateMode.Fast)
					b = new Vector3(a.x + Wrap(endValue.x - a.x), a.y + Wrap(endValue.y - a.y), a.z + Wrap(endValue.z - a.z));
			}, v => target.rotation = Quaternion.Euler(v == 1f ? endValue : Lerp(a, b, v)));
		}

		static float Wrap(float d)
		{
			d %= 360f;
			if (d > 180f) d -= 360f;
			else if (d < -180f) d += 360f;
			return d;
		}

		static Vector3 Lerp(Vector3 a, Vector3 b, float v)
		{
			return v == 1f ? b : new Vector3(a.x + (b.x - a.x) * v, a.y + (b.y - a.y) * v, a.z + (b.z - a.z) * v);
		}
	}
}
