// Stand-in for UnityEngine.WWW: a real HTTP GET with .NET's HttpClient, waited on by coroutines.
// WWW.HostMap points a host name at a loopback address and port, so no run calls an outside host.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		/// <summary>Host name to "127.0.0.1:port": requests to that host go there instead.</summary>
		public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
		readonly Task<byte[]> request;
		string failure;

		public WWW(string url)
		{
			this.url = url;
			request = Fetch(Map(url));
		}

		public string url { get; }

		static string Map(string url)
		{
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || !HostMap.TryGetValue(u.Host, out string to)) return url;
			return u.Scheme + "://" + to + u.PathAndQuery;
		}

		async Task<byte[]> Fetch(string target)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(target).ConfigureAwait(false))
				{
					if (!r.IsSuccessStatusCode) { failure = (int)r.StatusCode + " " + r.ReasonPhrase; return new byte[0]; }
					return await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
				return new byte[0];
			}
		}

		public bool isDone { get { return request.IsCompleted; } }
		/// <summary>Frames run faster than real time here, so a frame waits for the answer (up to the timeout) instead.</summary>
		public override bool keepWaiting { get { request.Wait(client.Timeout); return !request.IsCompleted; } }
		public string error { get { request.Wait(); return failure; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(request.Result); } }
		public Texture2D texture { get { request.Wait(); return new Texture2D(8, 8); } }
		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
	}
}
