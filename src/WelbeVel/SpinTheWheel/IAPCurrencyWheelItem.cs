using DestructionDerby;
using Doozy.Engine.UI;

namespace WelbeVel.SpinTheWheel
{
    /// <summary>
    /// Prize that changes the player's cash by Amount when claimed.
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
            PlayerManager.Player_Cash -= Amount;
        }

    }
}
