// Stand-in for the Standard Assets third-person character (UnityStandardAssets.Characters.ThirdPerson): holds the move speed multiplier the game sets.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonCharacter : MonoBehaviour
	{
		public float m_MoveSpeedMultiplier = 1f;
	}
}
