// Stand-in for DOTween's DOTweenAnimation component (DG.Tweening): an authored animation reduced to its timing, a progress 0..1 over duration after delay.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public float duration = 1f;
		public float delay;
		float elapsed;
		bool playing;

		public float progress { get; private set; }

		public void DORewind()
		{
			elapsed = 0f;
			progress = 0f;
			playing = false;
		}

		public void DOPlayForward()
		{
			if (progress < 1f) playing = true;
		}

		void Update()
		{
			if (!playing) return;
			elapsed += Time.deltaTime;
			if (elapsed < delay) return;
			progress = duration > 0f ? Mathf.Min(1f, (elapsed - delay) / duration) : 1f;
			if (progress >= 1f) playing = false;
		}
	}
}
