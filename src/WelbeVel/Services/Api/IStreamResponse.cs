/*
 * Declares a disposable object that turns a given stream into a string and returns it directly.
 */
namespace WelbeVel.Services.Api {
	using System;
	using System.IO;

	public interface IStreamResponse : IDisposable {
		string GetResponse (Stream stream);
	}
}
