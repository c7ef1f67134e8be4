/*
 * Behaves the same as HardCurrencyWheelItem: cash goes up by Amount, EventManager.CashUpdated is
 * called, the label is Amount followed by " x", and the popup is Amount with the single item name.
 */
using DestructionDerby;
using Doozy.Engine.UI;

namespace WelbeVel.SpinTheWheel
{
    /// <summary>
    /// Prize that pays Amount into the player's cash when claimed.
    /// </summary>
    public class IAPCurrencyWheelItem : WheelItemBase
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
