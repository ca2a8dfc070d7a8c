// Stand-in for the ads-data web server that AdsManager reads through JSONClassSeter: a small HTTP
// server on 127.0.0.1 that serves the data file beside it (adstimer.dh) and prints a line per request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace AdsData
{
	public static class AdsDataServer
	{
		static TcpListener listener;
		/// <summary>The requests served, for tests.</summary>
		public static int Requests { get; private set; }

		/// <summary>Starts the server once and maps the given host name to it for WWW.</summary>
		public static void StartAndMap(string host)
		{
			if (listener == null)
			{
				listener = new TcpListener(IPAddress.Loopback, 0);
				listener.Start();
				Task.Run(Serve);
			}
			WWW.HostMap[host] = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		static async Task Serve()
		{
			while (true)
			{
				using (TcpClient client = await listener.AcceptTcpClientAsync())
				{
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string requestLine = await reader.ReadLineAsync() ?? "";
					while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
					string path = requestLine.Split(' ').Length > 1 ? requestLine.Split(' ')[1] : "/";
					Requests++;
					Console.WriteLine("[ads-data] GET " + path);
					string file = Path.Combine(AppContext.BaseDirectory, "AdsData", Path.GetFileName(path));
					byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
					string status = File.Exists(file) ? "200 OK" : "404 Not Found";
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
					await stream.WriteAsync(head, 0, head.Length);
					await stream.WriteAsync(body, 0, body.Length);
				}
			}
		}
	}
}
