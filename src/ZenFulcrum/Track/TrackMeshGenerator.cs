/*
 * Builds a track's render mesh from a short source rail segment, cap triangles and a repeated tie
 * mesh. SetMeshes must be called first: it splits the source rail into triangles that cross z = 0,
 * which are swept along the curve, and triangles lying on one side, which become end caps.
 * GenerateMesh then writes rail segments between curve samples, caps where the track has no
 * neighbor or caps are forced, and ties spaced evenly along the length. All parts go into shared
 * lists and are written into the given Mesh in one pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.Track {

	/// <summary>
	/// Class that handles the generation of Track meshes.
	/// </summary>
	public class TrackMeshGenerator {

		private const int MaxTiesCount = 800;

		protected struct Vertex {
			public Vector3 pos;
			public Vector3 normal;
			public Vector2 uv;
		}

		protected class MiniMesh {
			public List<Vertex> verts = new List<Vertex>();
			public List<int> tris = new List<int>();
		}

		private delegate void _addFaceSig(int v1, int v2, int v3, Dictionary<int, int> mapping, MiniMesh dest);

		protected Mesh sourceRailMesh;

		protected Mesh tieMesh;

		protected MiniMesh railMesh;

		protected MiniMesh capMesh;

		/// <summary>
		/// With resolution 2 and length 10 this gives 20 steps, returned as 21 fractions 0, 0.05,
		/// …, 1; the step count is kept between 1 and 300.
		/// </summary>
		protected float[] GetSteps(Track track) {
			int steps = (int) Mathf.Clamp(Mathf.Round(track.resolution * track.Length), 1, 300);

			float[] ret = new float[steps + 1];
			for (int i = 0; i <= steps; i++) {
				ret[i] = i / (float) steps;
			}

			return ret;
		}

		/// <summary>
		/// The split is cached by mesh reference, so passing the same instance again skips
		/// re-splitting even if its data changed.
		/// </summary>
		public void SetMeshes(Mesh sourceRailMesh, Mesh tieMesh) {
			this.tieMesh = tieMesh;

			if (this.sourceRailMesh == sourceRailMesh) return;
			this.sourceRailMesh = sourceRailMesh;

			if (!sourceRailMesh) {
				railMesh = capMesh = null;
				return;
			}

			railMesh = new MiniMesh();
			capMesh = new MiniMesh();

			var verts = sourceRailMesh.vertices;
			var normals = sourceRailMesh.normals;
			var uvs = sourceRailMesh.uv;
			var ixs = sourceRailMesh.triangles;

			var railMapping = new Dictionary<int, int>();
			var capMapping = new Dictionary<int, int>();

			// Copies a source vertex into dest once and returns its new index; the per-destination
			// mapping lets triangles that share a vertex share its copy.
			Func<int, Dictionary<int, int>, MiniMesh, int> mapVert = (int v, Dictionary<int, int> mapping, MiniMesh dest) => {
				int dv;
				if (mapping.TryGetValue(v, out dv)) return dv;
				dest.verts.Add(new Vertex {
					pos = verts[v],
					normal = normals[v],
					uv = uvs[v]
				});

				dv = dest.verts.Count-1;
				mapping[v] = dv;
				return dv;
			};

			_addFaceSig addFace = (int v1, int v2, int v3, Dictionary<int, int> mapping, MiniMesh dest) => {
				v1 = mapVert(v1, mapping, dest);
				v2 = mapVert(v2, mapping, dest);
				v3 = mapVert(v3, mapping, dest);
				dest.tris.Add(v1);
				dest.tris.Add(v2);
				dest.tris.Add(v3);
			};

			for (int i = 0; i < ixs.Length; i+=3) {
				int i0 = ixs[i+0];
				int i1 = ixs[i+1];
				int i2 = ixs[i+2];
				// Counts vertices at z ≤ 0; a triangle with all three on the same side is a cap,
				// and one that crosses z = 0 is rail.
				int span = (verts[i0].z > 0 ? 0 : 1) + (verts[i1].z > 0 ? 0 : 1) + (verts[i2].z > 0 ? 0 : 1);
				if (span == 0 || span == 3) {
					//cap
					addFace(i0, i1, i2, capMapping, capMesh);
				} else {
					addFace(i0, i1, i2, railMapping, railMesh);
				}
			}

			// Empty parts are nulled so GenerateMesh skips them.
			if (railMesh.tris.Count == 0) railMesh = null;
			if (capMesh.tris.Count == 0) capMesh = null;
		}

		public void GenerateMesh(Mesh mesh, Track track) {
			// With no rail, no caps and no tie mesh the output is simply emptied.
			if (railMesh == null && capMesh == null && !tieMesh) {
				mesh.Clear();
				return;
			}

			var verts = new List<Vector3>();
			var normals = new List<Vector3>();
			var uvs = new List<Vector2>();
			var tris = new List<int>();

			if (railMesh != null) {
				int vert0 = verts.Count;

				SimpleTransform prevPoint = null;

				var steps = GetSteps(track);

				// One copy of the rail part per gap between samples, so 21 steps produce 20
				// copies.
				int expectedVertCount = (steps.Length - 1) * railMesh.verts.Count;
				int expectedTriCount = (steps.Length - 1) * railMesh.tris.Count;
				verts.EnsureSpace(expectedVertCount);
				normals.EnsureSpace(expectedVertCount);
				uvs.EnsureSpace(expectedVertCount);
				tris.EnsureSpace(expectedTriCount);

				foreach (float step in steps)
				{
					SimpleTransform point = track.Curve.GetPointAt(step);

					if (prevPoint != null)
					{
						int startingVert = verts.Count;
						int startingMapVert = 0;

						foreach (var vert in railMesh.verts)
						{
							Vector3 vPos = vert.pos;

							// Back vertices are pinned to the previous sample and front vertices
							// to the current one, each shifted by half a unit, so consecutive
							// copies meet at the shared sample and the rail stretches to any step
							// length.
							if (vPos.z < 0)
							{
								vPos.z += 0.5f;
								Vector3 v = prevPoint * vPos;
								verts.Add(v);
								normals.Add(prevPoint.rotation * vert.normal);
								uvs.Add(vert.uv);
							}
							else
							{
								vPos.z -= 0.5f;
								Vector3 v = point * vPos;
								verts.Add(v);
								normals.Add(point.rotation * vert.normal);
								uvs.Add(vert.uv);
							}

							startingMapVert++;
						}

						foreach (int tri in railMesh.tris)
						{
							// Source indices are offset by where this copy's vertices start in the
							// shared list.
							tris.Add(tri + startingVert + vert0);
						}
					}
					prevPoint = point;
				}
			}

			if (capMesh != null) {
				// Caps are needed only at an end with no neighboring track, unless forceEndCaps
				// asks for both.
				bool atEnd = !track.NextTrack || !track.PrevTrack || track.forceEndCaps;
				if (atEnd) {
					var cVerts = new List<Vector3>();
					var cNormals = new List<Vector3>();
					var cUvs = new List<Vector2>();
					var cTris = new List<int>();

					SimpleTransform prevPoint = track.Curve.GetPointAt(0);
					SimpleTransform point = track.Curve.GetPointAt(1);

					// Counts missing neighbors, and each end is sized as half of the cap part.
					int unitsNeeded = (track.PrevTrack ? 0 : 1) + (track.NextTrack ? 0 : 1);
					int expectedVertCount = unitsNeeded * capMesh.verts.Count/2;
					int expectedTriCount = unitsNeeded * capMesh.tris.Count/2;
					verts.EnsureSpace(expectedVertCount);
					normals.EnsureSpace(expectedVertCount);
					uvs.EnsureSpace(expectedVertCount);
					tris.EnsureSpace(expectedTriCount);

					//build caps
					for (int ti = 0; ti < capMesh.tris.Count; ti += 3) {
						var v0 = capMesh.verts[capMesh.tris[ti]];
						var pos = v0.pos;
						SimpleTransform target;
						float zoffset;
						// Each cap triangle is sorted by its first vertex: back-side triangles go
						// to the start of the curve and front-side ones to the end.
						if (pos.z < 0) {
							//down track
							if (track.PrevTrack && !track.forceEndCaps) continue; //already covered by prev
							zoffset = 0.5f;
							target = prevPoint;
						} else {
							//up track
							if (track.NextTrack && !track.forceEndCaps) continue;
							zoffset = -0.5f;
							target = point;
						}

						// Every cap triangle gets three new vertices, none shared, and the local
						// cap indices are offset when appended below.
						for (int j = 0; j < 3; j++) {
							int ixCap = capMesh.tris[ti + j];
							var vert = capMesh.verts[ixCap];
							Vector3 vPos = vert.pos;
							vPos.z += zoffset;
							cTris.Add(cVerts.Count);
							cVerts.Add(target * vPos);
							cNormals.Add(target.rotation * vert.normal);
							cUvs.Add(vert.uv);
						}
					}

					int startVert = verts.Count;
					verts.AddRange(cVerts);
					normals.AddRange(cNormals);
					uvs.AddRange(cUvs);
					foreach (int ixCap in cTris) {
						tris.Add(ixCap + startVert);
					}
				}
			}

			if (tieMesh) {
				float length = track.Length;
				// A non-positive interval gives zero ties, and the count is capped at
				// MaxTiesCount.
				float tieCount = Mathf.Floor(length / track.tieInterval);
				if (track.tieInterval <= 0) tieCount = 0;
				if (tieCount > MaxTiesCount) tieCount = MaxTiesCount;
				// The spacing is spread evenly over the length, with the first tie half a spacing
				// in: length 10 with interval 3 gives 3 ties, spacing 3.33 and offset 1.67.
				float tieInterval = length / tieCount;
				float tieOffset = .5f * tieInterval;

				var tieVerts = tieMesh.vertices;
				var tieNormals = tieMesh.normals;
				var tieUvs = tieMesh.uv;
				var tieTris = tieMesh.triangles;

				int expectedVertCount = (int) tieCount * tieVerts.Length;
				int expectedTriCount = (int) tieCount * tieTris.Length;
				verts.EnsureSpace(expectedVertCount);
				normals.EnsureSpace(expectedVertCount);
				uvs.EnsureSpace(expectedVertCount);
				tris.EnsureSpace(expectedTriCount);

				var tiePoints = track.Curve.GetIntervals(tieOffset, tieInterval).GetEnumerator();
				for (int i = 0; i < tieCount; i++) {
					// Stops early with a warning if the curve yields fewer points than the
					// computed count.
					if (!tiePoints.MoveNext()) {
						Debug.LogWarning("Tie count didn't match up", track);
						break;
					}

					SimpleTransform pt = tiePoints.Current;
					int baseVert = verts.Count;

					for (int j = 0; j < tieVerts.Length; j++) {
						verts.Add(pt * tieVerts[j]);
					}

					for (int j = 0; j < tieNormals.Length; j++) {
						normals.Add(pt.rotation * tieNormals[j]);
					}

					for (int j = 0; j < tieUvs.Length; j++) {
						uvs.Add(tieUvs[j]);
					}

					for (int j = 0; j < tieTris.Length; j++) {
						tris.Add(baseVert + tieTris[j]);
					}
				}
			}

			// Cleared before the new data is assigned so old triangles cannot refer to vertices
			// that no longer exist; triangles are set last for the same reason.
			mesh.Clear();
			mesh.vertices = verts.ToArray();
			mesh.normals = normals.ToArray();
			mesh.uv = uvs.ToArray();
			mesh.triangles = tris.ToArray();
		}
	}

}
