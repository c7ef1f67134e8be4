// Stand-in for the ZenFulcrum track library's SimpleTransform: a position and rotation pair that maps local points.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenFulcrum.Track {
	[Serializable]
	public class SimpleTransform {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public SimpleTransform() {}

		public SimpleTransform(Vector3 position, Quaternion rotation) {
			this.position = position;
			this.rotation = rotation;
		}

		public static Vector3 operator *(SimpleTransform t, Vector3 v) {
			return t.position + t.rotation * v;
		}
	}

	public static class ListSpaceExtensions {
		// Reserves room for count more items; the list's contents stay as they are.
		public static void EnsureSpace<T>(this List<T> list, int count) {
			if (list.Capacity < list.Count + count) list.Capacity = list.Count + count;
		}
	}
}
