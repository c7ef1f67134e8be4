// Stand-in for the car controller library's AI driver: feeds its car's inputs to drive ahead or chase a target, slowed in brake zones.
using UnityEngine;

[RequireComponent(typeof(RCC_CarControllerV3))]
public class RCC_AICarController : MonoBehaviour {

	public RCC_CarControllerV3 carController;
	public Transform targetChase;			// none: drive straight ahead
	public float maximumSpeed = 100f;		// km/h

	RCC_AIBrakeZone brakeZone;

	void Awake() {
		carController = GetComponent<RCC_CarControllerV3>();
	}

	void Update() {
		float limit = maximumSpeed;
		if (brakeZone != null)
			limit = Mathf.Min(limit, brakeZone.targetSpeed);

		float steer = 0f;
		if (targetChase != null) {
			Vector3 local = transform.InverseTransformDirection(targetChase.position - transform.position);
			steer = Mathf.Clamp(Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg / carController.steerAngle, -1f, 1f);
		}

		carController.steerInput = steer;
		carController.gasInput = Mathf.Clamp01(limit / carController.maxspeed);
		carController.brakeInput = carController.speed > limit + 10f ? 1f : 0f;
	}

	void OnDisable() {
		carController.gasInput = 0f;
		carController.steerInput = 0f;
		carController.brakeInput = 0f;
	}

	void OnTriggerEnter(Collider other) {
		RCC_AIBrakeZone zone = other.GetComponent<RCC_AIBrakeZone>();
		if (zone != null)
			brakeZone = zone;
	}

	void OnTriggerExit(Collider other) {
		if (brakeZone != null && other.gameObject == brakeZone.gameObject)
			brakeZone = null;
	}

}
