/*
 * Holds a target speed for one brake zone, defaulting to 50.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/AI/Brake Zone")]
public class RCC_AIBrakeZone : MonoBehaviour {

    public float targetSpeed = 50f;

}
