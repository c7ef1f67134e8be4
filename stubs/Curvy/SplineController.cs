// Stand-in for the Curvy spline package's SplineController: holds its object at a relative position along a spline.
using UnityEngine;

namespace FluffyUnderware.Curvy.Controllers {
	public class SplineController : MonoBehaviour {
		public CurvySpline Spline;
		[SerializeField] float position;

		// 0..1 along the spline; setting it moves the object there at once.
		public float Position {
			get { return position; }
			set {
				position = Mathf.Clamp01(value);
				if (Spline) transform.position = Spline.Interpolate(position);
			}
		}
	}
}
