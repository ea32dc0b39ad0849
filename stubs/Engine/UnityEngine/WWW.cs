// Stand-in for UnityEngine.WWW: a real HTTP GET through HttpClient, going through the proxy named by the
// http_proxy environment variable when the request is made. A request finishes at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		static readonly List<WWW> pending = new List<WWW>();
		readonly Task<(byte[] body, string error)> request;
		readonly int frame;
		byte[] body = new byte[0];

		public bool isDone { get; private set; }
		public string error { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return body; } }
		public string text { get { return Encoding.UTF8.GetString(body); } }

		public WWW(string url)
		{
			frame = Time.frameCount;
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? "";
			if (!clients.TryGetValue(proxy, out HttpClient client))
			{
				var handler = new HttpClientHandler { UseProxy = proxy != "", Proxy = proxy != "" ? new WebProxy(proxy) : null };
				clients[proxy] = client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
			}
			request = Get(client, url);
			pending.Add(this);
		}

		static async Task<(byte[], string)> Get(HttpClient client, string url)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(url))
				{
					byte[] b = await r.Content.ReadAsByteArrayAsync();
					return (b, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
				}
			}
			catch (Exception e) { return (new byte[0], (e.InnerException ?? e).Message); }
		}

		// Called by the frame loop: requests made in earlier frames are waited for and completed.
		internal static void Finish()
		{
			foreach (WWW w in pending.ToArray())
				if (w.frame < Time.frameCount)
				{
					pending.Remove(w);
					if (!w.request.Wait(TimeSpan.FromSeconds(60))) { w.error = "Request timeout"; w.isDone = true; continue; }
					w.body = w.request.Result.body;
					w.error = w.request.Result.error;
					w.isDone = true;
				}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
