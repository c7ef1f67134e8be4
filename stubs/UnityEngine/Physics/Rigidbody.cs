// Stand-in for the Unity engine's Rigidbody (UnityEngine): moved by its velocity and turned by its angular velocity each fixed step.
namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; } // radians per second, world axes
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float maxAngularVelocity { get; set; } = 7f;

		// Applied at the next fixed step: per-second changes and instant changes.
		Vector3 accel, dv, angAccel, dw;

		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) { Add(f, mode, ref accel, ref dv); }
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(f), mode); }
		// No inertia tensor here: a torque turns the body as a force moves it (divided by mass).
		public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force) { Add(t, mode, ref angAccel, ref dw); }
		public void AddRelativeTorque(Vector3 t, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(t), mode); }

		void Add(Vector3 v, ForceMode mode, ref Vector3 perSecond, ref Vector3 instant)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: perSecond += v / mass; break;
				case ForceMode.Acceleration: perSecond += v; break;
				case ForceMode.Impulse: instant += v / mass; break;
				default: instant += v; break;
			}
		}

		internal void Step(float dt)
		{
			Vector3 a = accel, d = dv, aa = angAccel, dd = dw;
			accel = dv = angAccel = dw = Vector3.zero;
			if (isKinematic) return;
			if (useGravity) a += Physics.gravity;
			velocity = (velocity + a * dt + d) * Mathf.Max(0f, 1f - drag * dt);
			angularVelocity = Vector3.ClampMagnitude((angularVelocity + aa * dt + dd) * Mathf.Max(0f, 1f - angularDrag * dt), maxAngularVelocity);
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 0f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}
}
