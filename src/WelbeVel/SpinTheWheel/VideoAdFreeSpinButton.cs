/*
 * Button that asks VideoAdHandler to show a reward video and passes a callback that adds one spin
 * to the wheel. The SpinCount setter then notifies listeners and saves.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WelbeVel.Ads;

namespace WelbeVel.SpinTheWheel
{
    [RequireComponent(typeof(Button))]
    public class VideoAdFreeSpinButton : MonoBehaviour
    {
        public SpinTheWheelBase SpinTheWheelObject;
        protected Button button;

        protected virtual void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        protected virtual void OnClick()
        {
            VideoAdHandler.ShowRewardVideo (() => {
                this.SpinTheWheelObject.SpinCount += 1;
            });
        }
    }
}
