/*
 * Declares a disposable source that hands back a server time and a string through a callback.
 */
namespace WelbeVel.Services.Api {
	using System;

	public interface IServerTime : IDisposable {
		void GetServerTime (Action<DateTime, string> callback);
	}
}
