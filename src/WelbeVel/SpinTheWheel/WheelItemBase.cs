/*
 * Base for wheel prizes. Subclasses define GetReward and may override the popup and label text,
 * while this class runs a highlight effect on a win. Awake makes the overlay fully transparent and
 * sets the winning image to StartScale. PlayWinningEffect fades the overlay back to its original
 * color and scales the image to EndScale. ResetEffect kills those tweens and eases both back over
 * one second. All tweens use SetUpdate(true), so they ignore Time.timeScale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.SpinTheWheel
{
    public abstract class WheelItemBase : MonoBehaviour
    {
        [SerializeField, Header("ItemInfo")] protected string singleItemName;
        [SerializeField] protected string multipleItemNames;
        public Text itemNameText;
        
        [Header("Objects")] 
        public Image Overlay;
        [Space]
        public Image WinningItem;
        [Space]
        public AudioClip WinningSound;

        /// <summary>
        /// The overlay color as set in the editor, and the same color with alpha 0; both are
        /// captured once in Awake.
        /// </summary>
        protected Color overlayColorOn;
        protected Color overlayColorOff;
        
        /// <summary>
        /// Weight in the base class's draw, compared against the sum of all items' weights.
        /// </summary>
        public uint ChancesOfWinning = 1;

        public float OverlayDuration = 1f;
        public Ease OverlayEase = Ease.Flash;

        public Ease scaleEase = Ease.OutBounce;
        public float ScaleDuration = 1f;
        public float StartScale = 1f;
        public float EndScale = 1.2f;

        /// <summary>
        /// Slot 0 holds the overlay fade and slot 1 the scale tween.
        /// </summary>
        protected Tweener[] tweeners = new Tweener[2];

        public abstract void GetReward();

        public virtual string PopupMessage
        {
            get
            {
                return singleItemName;
            }
        }

        public virtual string ItemName
        {
            get { return singleItemName; }
        }

        protected virtual void Awake()
        {
            if (Overlay != null)
            {
                overlayColorOn = Overlay.color;
                overlayColorOff = new Color(Overlay.color.r, Overlay.color.g, Overlay.color.b, 0);
                Overlay.color = overlayColorOff;
            }

            if (WinningItem != null)
                WinningItem.transform.localScale = Vector3.one * StartScale;
        }

        public virtual void PlayWinningEffect()
        {
            if (Overlay != null)
            {
                tweeners[0] = Overlay.DOColor(overlayColorOn, OverlayDuration)
                    .SetEase(OverlayEase)
                    .SetUpdate(true);
            }

            if (WinningItem != null)
            {
                tweeners[1] = WinningItem.transform.DOScale(EndScale, ScaleDuration)
                    .SetEase(scaleEase)
                    .SetUpdate(true);
            }

            Debug.Log("TODO: Play winning sound");
        }

        public virtual void ResetEffect()
        {
            foreach (Tweener tweener in tweeners)
            {
                // Kill(false) leaves values where they are, so the reset tweens start from the
                // current state.
                if(tweener != null) tweener.Kill(false);
            }
            if (Overlay != null)
            {
                tweeners[0] = Overlay.DOColor(overlayColorOff, 1)
                    .SetUpdate(true);
            }

            if (WinningItem != null)
            {
                tweeners[1] = WinningItem.transform.DOScale(StartScale, 1)
                    .SetUpdate(true);
            }
        }
    }
}
