namespace WelbeVel.Services.Impl {
	using System;
	using UnityEngine;
	using WelbeVel.Services.Api;

	// Asks the time server through an IServerTime; the call blocks until the server answers or fails,
	// so the callback has run when GetServerTime returns. On failure the time is default(DateTime).
	public class ServerTimeChecker : IServerTimeChecker {
		private readonly IServerTime _serverTime;

		public ServerTimeChecker () : this (new TimeServerClient ()) {
		}

		public ServerTimeChecker (IServerTime serverTime) {
			this._serverTime = serverTime;
		}

		public void GetServerTime (Action<DateTime, bool> callback) {
			this._serverTime.GetServerTime ((time, error) => {
				if (error != null)
					Debug.Log ("Server time check failed: " + error);
				callback (time, error == null);
			});
		}

		public void Dispose () {
			this._serverTime.Dispose ();
		}
	}
}
