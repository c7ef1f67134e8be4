/*
 * Fades a set of UI graphics to a start color, later fades them to an end color, then deactivates
 * its own GameObject. Enabling the object starts one start tween per graphic. Each start tween's
 * completion starts the end tweens, and each end tween's completion calls SetActive(false).
 * Disabling kills every tween recorded in the shared list, so deactivation also stops any sequence
 * still running.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Effects
{
    public class FadeInFadeOutImage : MonoBehaviour
    {
        public Graphic[] Graphics;
        public float StartFade;
        public float StartFadeDelay;
        public Color StartColor = Color.white;
        public float StartFadeDuration = 1;
        public Ease StartEase;
        public float EndFade = 1;
        public float EndFadeDelay = 5;
        public float EndFadeDuration = 1;
        public Color EndColor = Color.white;
        public Ease EndEase;

        /// <summary>
        /// Every tween started since the last OnEnable, kept so OnDisable can kill them.
        /// </summary>
        protected List<Tween> tweens = new List<Tween>();
        
        protected virtual void OnEnable()
        {
            // Clearing drops tweens from the previous enable, which OnDisable has already killed.
            tweens.Clear();
            for (int index = 0; index < Graphics.Length; index++)
            {
                Tween tweenStart = Graphics[index].DOColor(StartColor, StartFadeDuration);
                tweenStart.SetEase(StartEase);
                tweenStart.SetDelay(StartFadeDelay);
                tweenStart.OnComplete(OnStartFadeComplete);
                tweens.Add(tweenStart);
            }
        }

        protected virtual void OnStartFadeComplete()
        {
            for (int index = 0; index < Graphics.Length; index++)
            {
                Tween tween = Graphics[index].DOColor(EndColor, EndFadeDuration);
                tween.SetEase(EndEase);
                tween.SetDelay(EndFadeDelay);
                tween.OnComplete(()=>
                {
                    this.gameObject.SetActive(false);
                });
                tweens.Add(tween);
            }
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
