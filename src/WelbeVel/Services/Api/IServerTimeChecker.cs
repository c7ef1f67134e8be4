/*
 * Declares a disposable source that hands back a server time and a boolean through a callback.
 */
namespace WelbeVel.Services.Api {
	using System;

	public interface IServerTimeChecker : IDisposable {
		void GetServerTime (Action<DateTime, bool> callback);
	}
}
