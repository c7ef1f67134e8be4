// Stand-in for the car controller library's vehicle controller: a plain rigidbody car pushed along its forward axis, not a vehicle simulation.
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class RCC_CarControllerV3 : MonoBehaviour {

	public bool canControl = true;
	public bool engineRunning = true;
	public bool lowBeamHeadLightsOn;

	public float maxspeed = 220f;				// km/h
	public float acceleration = 10f;			// m/s per second at full gas
	public float brakeForce = 25f;				// m/s per second at full brake
	public float rollingResistance = 2f;		// m/s per second without gas
	public float wheelBase = 2.6f;
	public float steerAngle = 40f;
	public float highspeedsteerAngle = 15f;
	public float highspeedsteerAngleAtspeed = 100f;

	// Inputs in -1..1 (gas below 0 reverses); full gas by default, as no pedal is wired here.
	public float gasInput = 1f;
	public float brakeInput;
	public float steerInput;
	public float _boostInput = 1f;

	public float speed;							// km/h along the car's forward axis, absolute

	Rigidbody rigid;

	void Awake() {
		rigid = GetComponent<Rigidbody>();
	}

	void FixedUpdate() {
		float dt = Time.fixedDeltaTime;
		Vector3 velocity = rigid.velocity;
		float forward = Vector3.Dot(velocity, transform.forward);

		float target = 0f;
		float rate = rollingResistance;
		if (canControl && engineRunning) {
			if (brakeInput > 0f) {
				rate = brakeForce * brakeInput;
			} else if (gasInput != 0f) {
				target = maxspeed / 3.6f * _boostInput * gasInput;
				rate = acceleration * _boostInput;
			}
			// The usable steer angle narrows from steerAngle to highspeedsteerAngle as speed rises.
			float angle = Mathf.Lerp(steerAngle, highspeedsteerAngle, Mathf.Abs(forward) * 3.6f / highspeedsteerAngleAtspeed) * Mathf.Clamp(steerInput, -1f, 1f);
			transform.Rotate(0f, forward * Mathf.Tan(angle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * dt, 0f);
		}
		forward = Mathf.MoveTowards(forward, target, rate * dt);

		// Sideways slip is dropped; the vertical part (gravity) is kept.
		rigid.velocity = transform.forward * forward + Vector3.up * velocity.y;
		speed = Mathf.Abs(forward) * 3.6f;
	}

	public void EnableController() {
		canControl = true;
	}

	public void EnableEngine() {
		engineRunning = true;
	}

	public void DisableEngine() {
		engineRunning = false;
	}

	public void EnableLights() {
		lowBeamHeadLightsOn = true;
		foreach (Light light in GetComponentsInChildren<Light>(true))
			light.enabled = true;
	}

}
