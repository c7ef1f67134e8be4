// Stand-in for the DOTween tweening library (DG.Tweening): tweens, their settings and the runner that ticks them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum RotateMode { Fast, FastBeyond360 }

	public class Tween
	{
		internal Object target;
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal bool unscaled, started, active = true;
		internal TweenCallback onComplete;
		internal Action begin;			// captures the start value when the tween starts (after its delay)
		internal Action<float> apply;	// sets the target at an eased position; 1 must give the exact end value

		internal Tween() { }

		// false: stop where it is, no OnComplete; true: jump to the end and call OnComplete.
		public void Kill(bool complete = false)
		{
			if (!active) return;
			if (complete) Complete();
			else active = false;
		}

		void Complete()
		{
			if (!started) { started = true; begin(); }
			active = false;
			apply(1f);
			if (onComplete != null) onComplete();
		}

		// Advances by dt; returns false once the tween is over (done, killed or its target destroyed).
		internal bool Tick(float dt)
		{
			if (!active) return false;
			if (target == null) { active = false; return false; }
			elapsed += dt;
			if (elapsed < delay) return true;
			float p = duration > 0f ? (elapsed - delay) / duration : 1f;
			if (p >= 1f) { Complete(); return false; }
			if (!started) { started = true; begin(); }
			apply(EaseCurve.Evaluate(ease, p));
			return true;
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(Object target, float duration, Action begin, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.apply = apply;
			TweenRunner.Add(this);
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		// true: runs on unscaled time, so a zero time scale does not stop it.
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	// Hidden object that ticks every live tween once a frame.
	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner runner;
		static readonly List<Tween> live = new List<Tween>();

		static TweenRunner()
		{
			EngineLoop.Resetting += () => live.Clear();
		}

		internal static void Add(Tween t)
		{
			if (runner == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			live.Add(t);
		}

		void Update()
		{
			if (live.Count == 0) return;
			// Tweens made by a callback during this pass start on the next frame.
			Tween[] now = live.ToArray();
			foreach (Tween t in now)
				t.Tick(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
			live.RemoveAll(t => !t.active);
		}
	}
}
