/*
 * Wheel item whose GetReward is empty, so winning it changes no state.
 */
using Doozy.Engine.UI;
using UnityEngine.UI;
using WelbeVel.SpinTheWheel;

namespace DestructionDerby.SpinTheWheelMiniGame
{
    public class NoLuckWheelItem:WheelItemBase
    {
        public override void GetReward()
        {
            
        }
    }
}
