/*
 * Wheel prize whose label and popup text are both Amount, a space and the single item name.
 */
using DestructionDerby;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.SpinTheWheel
{
    public class SoftCurrencyWheelItem:WheelItemBase
    {
        [UnityEngine.Header("Money")] 
        public int Amount = 50;

        public override string PopupMessage
        {
            get
            {
                return Amount + " " + singleItemName;
            }
        }

        public override string ItemName
        {
            get { return Amount + " " + singleItemName; }
        }
        
        public override void GetReward()
        {

        }
    }
}
