// Stand-in for the Curvy spline package's CurvySpline: a Catmull-Rom spline through its child transforms, in world space.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy {
	public class CurvySpline : MonoBehaviour {
		const int Steps = 10; // samples per segment

		// World point at a relative distance tf (0..1) along the spline.
		public Vector3 Interpolate(float tf) {
			var pts = Sample();
			if (pts.Count == 0) return transform.position;
			var seg = new float[pts.Count];
			float total = 0;
			for (int i = 1; i < pts.Count; i++) total += seg[i] = Vector3.Distance(pts[i - 1], pts[i]);
			float left = Mathf.Clamp01(tf) * total;
			for (int i = 1; i < pts.Count; i++) {
				if (left <= seg[i] && seg[i] > 0) return Vector3.Lerp(pts[i - 1], pts[i], left / seg[i]);
				left -= seg[i];
			}
			return pts[pts.Count - 1];
		}

		List<Vector3> Sample() {
			int n = transform.childCount;
			var cp = new Vector3[n];
			for (int i = 0; i < n; i++) cp[i] = transform.GetChild(i).position;
			var res = new List<Vector3>();
			if (n > 0) res.Add(cp[0]);
			for (int i = 0; i < n - 1; i++) {
				Vector3 a = cp[Mathf.Max(i - 1, 0)], b = cp[i], c = cp[i + 1], d = cp[Mathf.Min(i + 2, n - 1)];
				for (int k = 1; k <= Steps; k++) {
					float t = k / (float)Steps;
					res.Add(0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * t * t + (3 * b - a - 3 * c + d) * t * t * t));
				}
			}
			return res;
		}
	}
}
