using UnityEngine;

// Health of an AI car, taken off by TCS_PlayerHandler.DoDamageToAiCar; added on the first hit when the car has none.
public class TCS_AiCarHealth : MonoBehaviour
{
	public float health = 100f;
}
