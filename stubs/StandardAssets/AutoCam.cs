// Stand-in for the Standard Assets follow camera (UnityStandardAssets.Cameras.AutoCam): moves toward its target and turns to its heading, smoothed.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public class AutoCam : MonoBehaviour
	{
		public float moveSpeed = 3f;
		public float turnSpeed = 1f;
		[SerializeField] Transform m_Target;

		public void SetTarget(Transform newTransform)
		{
			m_Target = newTransform;
		}

		void LateUpdate()
		{
			if (m_Target == null) return;
			float dt = Time.deltaTime;
			if (dt <= 0f) return;
			transform.position = Vector3.Lerp(transform.position, m_Target.position, Mathf.Clamp01(moveSpeed * dt));
			Vector3 f = m_Target.forward;
			f.y = 0f;
			if (f.sqrMagnitude < 1e-6f) return;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(f), Mathf.Clamp01(turnSpeed * dt));
		}
	}
}
