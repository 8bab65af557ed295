// Stand-in for the ad server (an ad service is not rebuilt): listens on 127.0.0.1 as the client's
// https proxy, opens each CONNECT tunnel with TLS under the test certificate for ads.example
// (ads.crt, ads.key), prints each request's address and answers every GET with the ads of ads.txt,
// in the server's format.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class AdServer {
	public string Ads;
	public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
	readonly TcpListener listener;

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public static readonly X509Certificate2 Certificate = X509Certificate2.CreateFromPemFile(Path.Combine(AppContext.BaseDirectory, "ads.crt"), Path.Combine(AppContext.BaseDirectory, "ads.key"));

	public static string AdsFile() { return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ads.txt")).Trim(); }

	public AdServer(int port, string ads) {
		Ads = ads;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve() {
		while (true) {
			using (TcpClient client = await listener.AcceptTcpClientAsync()) {
				NetworkStream tunnel = client.GetStream();
				string host = (await RequestTarget(tunnel)).Split(':')[0];
				await tunnel.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
				SslStream stream = new SslStream(tunnel);
				await stream.AuthenticateAsServerAsync(Certificate);
				string target = "https://" + host + await RequestTarget(stream);
				Console.WriteLine("ad request " + target);
				Requests.Enqueue(target);
				byte[] body = Encoding.UTF8.GetBytes(Ads);
				string head = "HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
				await stream.WriteAsync(Encoding.ASCII.GetBytes(head));
				await stream.WriteAsync(body);
			}
		}
	}

	/// Reads a request's head and returns its target.
	static async Task<string> RequestTarget(Stream stream) {
		StreamReader reader = new StreamReader(stream);
		string target = (await reader.ReadLineAsync()).Split(' ')[1];
		while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) {}
		return target;
	}

	public static void Main(string[] args) {
		AdServer server = new AdServer(args.Length > 0 ? int.Parse(args[0]) : 8089, AdsFile());
		Console.WriteLine("ad server stand-in on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}
}
