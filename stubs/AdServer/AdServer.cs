// Stand-in for the ad server that the banner (houseadnew) asks for an ad: an ad service, not rebuilt
// here. A small HTTP server on a loopback port; the game's web requests reach it through the
// http_proxy setting, so the host name the game names stays as it is. It answers the banner request
// with an ad in the form the game splits on "-vg-" (text, click link, image link, all on that host),
// the image link with a blank placeholder image, and the click link with "&givelink=1" with a
// landing link.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class AdServer : IDisposable
{
	const string Host = "http://ads.example";

	/// <summary>A blank 1x1 PNG.</summary>
	static readonly byte[] Image = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

	readonly TcpListener listener;
	readonly Func<string, byte[]> answer;

	/// <summary>Port 0 takes a free one; answer maps a path and query to a body, or null for not found.</summary>
	public AdServer(int port, Func<string, byte[]> answer = null)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		this.answer = answer ?? Answer;
		listener.Start();
		Task.Run(Serve);
	}

	public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

	public static byte[] Answer(string pathAndQuery)
	{
		if (pathAndQuery.StartsWith("/md.request.php"))
			return Encoding.UTF8.GetBytes("House ad-vg-" + Host + "/click.php?ad=1-vg-" + Host + "/banner.png");
		if (pathAndQuery == "/banner.png")
			return Image;
		if (pathAndQuery.StartsWith("/click.php?") && pathAndQuery.Contains("&givelink=1"))
			return Encoding.UTF8.GetBytes(Host + "/landing?" + pathAndQuery.Substring("/click.php?".Length).Replace("&givelink=1", ""));
		return null;
	}

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = await listener.AcceptTcpClientAsync();
			}
			catch (Exception)
			{
				return;
			}
			_ = Task.Run(() => Handle(client));
		}
	}

	/// <summary>One request a connection: a proxy request names the whole link, a direct one only the path.</summary>
	void Handle(TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.ASCII);
			var target = (reader.ReadLine() ?? "").Split(' ');
			while (!string.IsNullOrEmpty(reader.ReadLine()))
			{
			}
			var path = target.Length > 1 ? target[1] : "/";
			if (Uri.TryCreate(path, UriKind.Absolute, out var uri) && uri.Scheme.StartsWith("http"))
				path = uri.PathAndQuery;
			var body = answer(path);
			var head = body == null ? "404 Not Found" : "200 OK";
			body ??= Array.Empty<byte>();
			var header = Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(header);
			stream.Write(body);
		}
	}

	public void Dispose() => listener.Stop();

	public static void Main(string[] args)
	{
		var server = new AdServer(int.Parse(args[0]));
		Console.WriteLine("ad server on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}
}
