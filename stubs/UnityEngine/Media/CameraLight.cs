// Stand-in for the Unity engine's Camera, Light, Flare and FlareLayer (UnityEngine): settings as state, a plain pinhole projection.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor;

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (var c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		// Pixels from the bottom left, z = depth along the view direction; vertical field of view over Screen.height.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(Screen.width * 0.5f + p.x * f / p.z, Screen.height * 0.5f + p.y * f / p.z, p.z);
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public Flare flare;
	}

	public class Flare : Object { }

	public class FlareLayer : Behaviour { }
}
