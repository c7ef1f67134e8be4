namespace WelbeVel.Services.Impl {
	using System;
	using System.Globalization;
	using System.Net.Sockets;
	using UnityEngine;
	using WelbeVel.Services.Api;

	// Asks the time server over TCP: it answers a connection with the UTC time in round-trip ("o")
	// form and closes it. The callback's string is null on success, else why it failed.
	public class TimeServerClient : IServerTime {
		// The server's "host:port" is a setting: this PlayerPrefs key, else this environment variable.
		public const string AddressKey = "TimeServerAddress";
		public const string AddressVariable = "WELBEVEL_TIME_SERVER";
		private const int TimeoutMilliseconds = 3000;

		private readonly IStreamResponse _response;
		private TcpClient _client;

		public TimeServerClient () : this (new TextStreamResponse ()) {
		}

		public TimeServerClient (IStreamResponse response) {
			this._response = response;
		}

		public static string Address {
			get { return PlayerPrefs.GetString (AddressKey, Environment.GetEnvironmentVariable (AddressVariable) ?? ""); }
		}

		public void GetServerTime (Action<DateTime, string> callback) {
			DateTime time;
			try {
				time = this.Ask (Address);
			} catch (Exception e) {
				callback (default (DateTime), e.GetBaseException ().Message);
				return;
			}
			callback (time, null);
		}

		private DateTime Ask (string address) {
			int colon = address.LastIndexOf (':');
			if (colon <= 0)
				throw new InvalidOperationException ("no time server address is set");
			this._client = new TcpClient ();
			if (!this._client.ConnectAsync (address.Substring (0, colon), int.Parse (address.Substring (colon + 1))).Wait (TimeoutMilliseconds))
				throw new TimeoutException ("the time server did not answer");
			this._client.ReceiveTimeout = TimeoutMilliseconds;
			string text = this._response.GetResponse (this._client.GetStream ()).Trim ();
			return DateTime.ParseExact (text, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToUniversalTime ();
		}

		public void Dispose () {
			if (this._client != null)
				this._client.Dispose ();
			this._response.Dispose ();
		}
	}
}
