/*
 * Wheel prize that adds Amount to PlayerManager.Player_Cash and then calls
 * EventManager.CashUpdated. Its label reads like "50 x" and its popup appends the single item name
 * to Amount.
 */
using DestructionDerby;
using Doozy.Engine.UI;

namespace WelbeVel.SpinTheWheel
{
    public class HardCurrencyWheelItem : WheelItemBase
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
            get { return Amount + " x"; }
        }
        
        public override void GetReward()
        {
            PlayerManager.Player_Cash += Amount;
            EventManager.CashUpdated();
        }
    }
}
