// Stand-in for the Standard Assets mover (UnityStandardAssets.Utility.AutoMoveAndRotate): moves and turns its transform at set rates each frame.
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class AutoMoveAndRotate : MonoBehaviour
	{
		public Vector3andSpace moveUnitsPerSecond = new Vector3andSpace();
		public Vector3andSpace rotateDegreesPerSecond = new Vector3andSpace();

		void Update()
		{
			float dt = Time.deltaTime;
			Vector3 m = moveUnitsPerSecond.value * dt;
			transform.position += moveUnitsPerSecond.space == Space.Self ? transform.TransformDirection(m) : m;
			Quaternion r = Quaternion.Euler(rotateDegreesPerSecond.value * dt);
			transform.rotation = rotateDegreesPerSecond.space == Space.Self ? transform.rotation * r : r * transform.rotation;
		}

		[Serializable]
		public class Vector3andSpace
		{
			public Vector3 value;
			public Space space = Space.Self;
		}
	}
}
