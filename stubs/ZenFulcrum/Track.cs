// Stand-in for the ZenFulcrum track library's Track: a piece whose transform is its start, with an end pose, a curve between them and links to its neighbours.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.Track {
	public class Track : MonoBehaviour {
		public float resolution = 2f; // rail mesh segments per metre
		public float tieInterval = 1f;
		public bool forceEndCaps;
		// When set, the piece builds its MeshFilter's mesh from these whenever its shape or links change.
		public Mesh railMesh, tieMesh;

		[SerializeField] SimpleTransform trackEnd = new SimpleTransform(new Vector3(0, 0, 10), Quaternion.identity);
		[SerializeField] Track nextTrack, prevTrack;
		TrackCurve curve;
		bool dirty = true;

		// End pose relative to the start (this transform).
		public SimpleTransform TrackEnd {
			get { return trackEnd; }
			set { trackEnd = new SimpleTransform(value.position, value.rotation); dirty = true; }
		}

		public SimpleTransform TrackAbsoluteEnd {
			get { return ToWorld(trackEnd); }
			set { TrackEnd = new SimpleTransform(transform.InverseTransformPoint(value.position), Quaternion.Inverse(transform.rotation) * value.rotation); }
		}

		// Linking a next piece also makes this its previous piece.
		public Track NextTrack {
			get { return nextTrack; }
			set {
				nextTrack = value;
				dirty = true;
				if (value) { value.prevTrack = this; value.dirty = true; }
			}
		}

		public Track PrevTrack {
			get { return prevTrack; }
			set { prevTrack = value; dirty = true; }
		}

		// The curve in this piece's local space, rebuilt when the end pose changes.
		public TrackCurve Curve {
			get {
				if (curve == null || curve.endPos != trackEnd.position || curve.endRot != trackEnd.rotation) curve = new TrackCurve(trackEnd);
				return curve;
			}
		}

		public float Length { get { return Curve.Length; } }

		SimpleTransform ToWorld(SimpleTransform p) {
			return new SimpleTransform(transform.TransformPoint(p.position), transform.rotation * p.rotation);
		}

		// World pose at a distance in metres along the piece.
		internal SimpleTransform GetWorldPointAtDistance(float distance) {
			var c = Curve;
			return ToWorld(c.GetPointAt(c.GetParam(distance)));
		}

		// Distance along the piece of the curve point nearest a world position.
		internal float GetDistanceNearest(Vector3 worldPos) {
			return Curve.GetDistance(transform.InverseTransformPoint(worldPos));
		}

		void Update() {
			if (!dirty || (!railMesh && !tieMesh)) return;
			var filter = GetComponent<MeshFilter>();
			if (!filter) return;
			dirty = false;
			var gen = new TrackMeshGenerator();
			gen.SetMeshes(railMesh, tieMesh);
			var mesh = new Mesh();
			gen.GenerateMesh(mesh, this);
			filter.sharedMesh = mesh;
		}
	}

	// Cubic Bezier from the origin facing +Z to the end pose, tangents scaled by the distance; sampled for arc length.
	public class TrackCurve {
		const int Samples = 100;
		internal readonly Vector3 endPos;
		internal readonly Quaternion endRot;
		readonly Vector3 p1, p2;
		readonly Vector3[] pts = new Vector3[Samples + 1];
		readonly float[] dist = new float[Samples + 1];

		public TrackCurve(SimpleTransform end) {
			endPos = end.position;
			endRot = end.rotation;
			float d = endPos.magnitude / 3f;
			p1 = Vector3.forward * d;
			p2 = endPos - endRot * Vector3.forward * d;
			for (int i = 0; i <= Samples; i++) {
				pts[i] = Pos(i / (float)Samples);
				if (i > 0) dist[i] = dist[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
			}
		}

		public float Length { get { return dist[Samples]; } }

		Vector3 Pos(float t) {
			float u = 1 - t;
			return 3 * u * u * t * p1 + 3 * u * t * t * p2 + t * t * t * endPos;
		}

		// Pose at curve parameter t (0 start, 1 end): forward along the tangent, roll eased from start to end.
		public SimpleTransform GetPointAt(float t) {
			float u = 1 - t;
			Vector3 tan = 3 * u * u * p1 + 6 * u * t * (p2 - p1) + 3 * t * t * (endPos - p2);
			Quaternion roll = Quaternion.Slerp(Quaternion.identity, endRot, t);
			return new SimpleTransform(Pos(t), tan.sqrMagnitude > 1e-8f ? Quaternion.LookRotation(tan, roll * Vector3.up) : roll);
		}

		// Curve parameter at an arc distance, clamped to the ends.
		public float GetParam(float distance) {
			if (distance <= 0) return 0;
			if (distance >= Length) return 1;
			int i = Array.BinarySearch(dist, distance);
			if (i >= 0) return i / (float)Samples;
			i = ~i;
			return (i - 1 + (distance - dist[i - 1]) / (dist[i] - dist[i - 1])) / Samples;
		}

		// Points every interval metres of arc, starting at offset, up to the end.
		public IEnumerable<SimpleTransform> GetIntervals(float offset, float interval) {
			if (interval <= 0) yield break;
			for (int i = 0; ; i++) {
				float s = offset + i * interval;
				if (!(s <= Length)) yield break;
				yield return GetPointAt(GetParam(s));
			}
		}

		// Arc distance of the curve point nearest a local point.
		public float GetDistance(Vector3 p) {
			float best = float.MaxValue, res = 0;
			for (int i = 0; i < Samples; i++) {
				Vector3 a = pts[i], ab = pts[i + 1] - a;
				float f = ab.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude) : 0;
				float d = (a + ab * f - p).sqrMagnitude;
				if (d < best) { best = d; res = dist[i] + f * (dist[i + 1] - dist[i]); }
			}
			return res;
		}
	}
}
