/*
 * Wheel prize that adds free spins to a DailySpin, either a fixed Amount or a random count from 1
 * to Amount, and reports the count it last gave in its popup text.
 */
using DG.Tweening;
using Doozy.Engine.UI;
using Doozy.Engine.UI.Animation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WelbeVel.SpinTheWheel
{ 
    public class FreeSpinWheelItem : WheelItemBase
    {
        [Header("Free Spin")]
        public DailySpin SpinTheWheelObject;

        public bool UseRandomAmount = true;
        public int Amount = 3;

        private int awardedSpins;

        public override string PopupMessage
        {
            get
            {
                // awardedSpins holds the amount from the last GetReward call; the wording depends on
                // it.
                if(awardedSpins > 1)
                    return awardedSpins + " Free Spin Reward";
                return awardedSpins + " Free spins";
            }
        }

        public override string ItemName
        {
            get { return "Free Spin Reward"; }
        }


        public override void GetReward()
        {
            // Random float in [1, Amount], rounded to nearest. With Amount 3, values under 1.5
            // give 1 and values above 2.5 give 3, so 1 and 3 each come about a quarter of the time
            // and 2 about half.
            awardedSpins = UseRandomAmount ? Mathf.RoundToInt(UnityEngine.Random.Range(1f, this.Amount)) : this.Amount;
            if (SpinTheWheelObject != null)
            {
                SpinTheWheelObject.SpinCount = SpinTheWheelObject.SpinCount + awardedSpins;
            }
            else
                Debug.LogError("Spin The Wheel Object is NULL");
        }
    }
}
