// Stand-in for the game's time server: on loopback, answers each TCP connection with the current UTC time in round-trip ("o") form and closes it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class TimeServer
{
	readonly TcpListener listener;

	// Added to the real UTC clock, so a test can run a server that disagrees with the local clock.
	public TimeSpan Offset;

	// "host:port", the value for the checker's setting (TimeServerClient.AddressKey).
	public string Address { get; private set; }

	TimeServer(int port, TimeSpan offset)
	{
		Offset = offset;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Address = listener.LocalEndpoint.ToString();
		new Thread(Serve) { IsBackground = true, Name = "TimeServer" }.Start();
	}

	// Port 0 takes any free port.
	public static TimeServer Start(int port = 0, TimeSpan offset = default(TimeSpan))
	{
		return new TimeServer(port, offset);
	}

	void Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = listener.AcceptTcpClient();
			}
			catch (Exception)
			{
				return; // stopped
			}
			using (client)
			{
				try
				{
					var bytes = Encoding.UTF8.GetBytes(DateTime.UtcNow.Add(Offset).ToString("o") + "\n");
					client.GetStream().Write(bytes, 0, bytes.Length);
				}
				catch (Exception)
				{
					// the asker went away
				}
			}
		}
	}

	public void Stop()
	{
		listener.Stop();
	}
}
