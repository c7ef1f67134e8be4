/*
 * Pops a transform from ResetScale up to StartScale when enabled, waits, then scales it to
 * EndScale and can deactivate the GameObject. Both tweens use SetUpdate(true), so they ignore
 * Time.timeScale and keep playing while the game is paused. The two tweens sit in fixed slots that
 * each enable overwrites, and OnDisable kills whatever is in them without completing it.
 */
using DG.Tweening;
using UnityEngine;

namespace WelbeVel.Effects
{
    public class ScaleInScaleOutObject : MonoBehaviour
    {
        public Transform Object;
        public float StartScaleDelay;
        public Ease StartEase;
        public float StartScaleDuration = 1;
        public float StartScale = 1;
        public float ResetScale;
        public float EndScale = 1;
        public float EndScaleDelay = 5;
        public float EndDuration = 1;
        public Ease EndEase;
        public bool disableOnComplete = true;

        protected Tween[] tweens = new Tween[2];

        protected virtual void OnEnable()
        {
            // ResetScale defaults to 0, so by default the object grows from nothing.
            Object.transform.localScale = Vector3.one * ResetScale;
            Tween tween = Object.DOScale(StartScale, StartScaleDuration);
            tween.SetEase(StartEase);
            tween.SetDelay(StartScaleDelay);
            tween.OnComplete(OnStartScaleComplete);
            tween.SetUpdate(true);
            tweens[0] = tween;
        }

        protected virtual void OnStartScaleComplete()
        {
            Tween tween = Object.DOScale(EndScale, EndDuration);
            tween.SetEase(EndEase);
            tween.SetUpdate(true);
            tween.SetDelay(EndScaleDelay);
            if(disableOnComplete) tween.OnComplete(()=>
            {
                this.gameObject.SetActive(false);
            });
            tweens[1] = tween;
        }

        protected virtual void OnDisable()
        {
            foreach (Tween tween in tweens)
            {
                if(tween != null) tween.Kill(false);
            }
        }
    }
}
