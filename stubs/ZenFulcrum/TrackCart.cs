// Stand-in for the ZenFulcrum track library's TrackCart: rides a chain of Track pieces at its rigidbody's speed, gravity pulling along the slope.
using UnityEngine;

namespace ZenFulcrum.Track {
	[RequireComponent(typeof(Rigidbody))]
	public class TrackCart : MonoBehaviour {
		protected Rigidbody cartRB;
		// Metres along CurrentTrack.
		protected float currentTrackPos;
		Track currentTrack;

		// Placing the cart on a piece starts it at the point nearest the cart; null lets it fly free.
		public Track CurrentTrack {
			get { return currentTrack; }
			set {
				currentTrack = value;
				if (value) currentTrackPos = value.GetDistanceNearest(transform.position);
				else if (RB) cartRB.isKinematic = false;
			}
		}

		Rigidbody RB {
			get { if (!cartRB) cartRB = GetComponent<Rigidbody>(); return cartRB; }
		}

		// While on a track the cart moves itself (kinematic body); velocity holds its speed along the track.
		public virtual void FixedUpdate() {
			if (!currentTrack || !RB) return;
			cartRB.isKinematic = true;
			var pose = currentTrack.GetWorldPointAtDistance(currentTrackPos);
			transform.SetPositionAndRotation(pose.position, pose.rotation);

			float accel;
			PushThings(pose, out accel);
			float speed = Vector3.Dot(cartRB.velocity, pose.rotation * Vector3.forward);

			var track = currentTrack;
			float pos = currentTrackPos + speed * Time.fixedDeltaTime;
			while (true) {
				if (pos > track.Length && track.NextTrack) { pos -= track.Length; track = track.NextTrack; }
				else if (pos < 0 && track.PrevTrack) { track = track.PrevTrack; pos += track.Length; }
				else break;
			}
			bool off = pos < 0 || pos > track.Length;
			if (off) pos = Mathf.Clamp(pos, 0, track.Length);
			currentTrack = track;
			currentTrackPos = pos;

			pose = track.GetWorldPointAtDistance(pos);
			transform.SetPositionAndRotation(pose.position, pose.rotation);
			cartRB.velocity = pose.rotation * Vector3.forward * speed;
			if (off) CurrentTrack = null;
		}

		// Gravity's pull along the track's forward; accel is that acceleration (m/s^2).
		protected virtual void PushThings(SimpleTransform pos, out float accel) {
			Vector3 fwd = pos.rotation * Vector3.forward;
			accel = Vector3.Dot(Physics.gravity, fwd);
			cartRB.velocity += fwd * (accel * Time.fixedDeltaTime);
		}
	}
}
