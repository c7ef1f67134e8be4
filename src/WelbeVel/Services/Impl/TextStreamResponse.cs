namespace WelbeVel.Services.Impl {
	using System.IO;
	using System.Text;
	using WelbeVel.Services.Api;

	// Reads a response stream to its end as UTF-8 text; the stream stays the caller's to close.
	public class TextStreamResponse : IStreamResponse {
		public string GetResponse (Stream stream) {
			using (var reader = new StreamReader (stream, Encoding.UTF8, false, 1024, true))
				return reader.ReadToEnd ();
		}

		public void Dispose () {
		}
	}
}
