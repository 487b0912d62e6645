// Stand-in for Unity's WWW and WWWForm: real HTTP GET and POST. Every request goes through the HTTP
// proxy that the environment variable http_proxy names, read when the request is made; without it
// the request fails at once and reaches nothing. HTTPS is checked as a device checks it, against the
// system's certificate authorities and the one in the PEM file that the setting GAME_CA names (the
// server stand-in's). A frame waits for the answers that are on their
// way, so a coroutine that yields a WWW resumes on the next frame with the answer in.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
	}

	public class WWW : IDisposable
	{
		static readonly List<WWW> pending = new List<WWW>();
		static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
		readonly Task task;
		byte[] body = new byte[0];
		string failure;

		public string url { get; }
		public bool isDone => task.IsCompleted;
		public string error => isDone ? failure : null;
		public string text => Encoding.UTF8.GetString(body);
		public string data => text;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			task = string.IsNullOrEmpty(proxy) ? Fail("http_proxy is not set") : Send(Client(proxy), form);
			lock (pending) pending.Add(this);
		}

		Task Fail(string why)
		{
			failure = why;
			return Task.CompletedTask;
		}

		static HttpClient Client(string proxy)
		{
			lock (clients)
			{
				if (!clients.TryGetValue(proxy, out HttpClient c))
					clients[proxy] = c = new HttpClient(new SocketsHttpHandler { Proxy = new WebProxy(proxy), UseProxy = true, SslOptions = { RemoteCertificateValidationCallback = Trusted } }) { Timeout = TimeSpan.FromSeconds(20) };
				return c;
			}
		}

		static bool Trusted(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			string authority = Environment.GetEnvironmentVariable("GAME_CA");
			if (errors != SslPolicyErrors.RemoteCertificateChainErrors || string.IsNullOrEmpty(authority)) return errors == SslPolicyErrors.None;
			using (X509Chain own = new X509Chain())
			{
				own.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
				own.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				own.ChainPolicy.CustomTrustStore.ImportFromPemFile(authority);
				return own.Build(new X509Certificate2(certificate));
			}
		}

		async Task Send(HttpClient client, WWWForm form)
		{
			try
			{
				HttpResponseMessage r = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await r.Content.ReadAsByteArrayAsync();
				if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		internal static void AwaitPending()
		{
			WWW[] waiting;
			lock (pending)
			{
				waiting = pending.ToArray();
				pending.Clear();
			}
			foreach (WWW w in waiting) w.task.Wait(TimeSpan.FromSeconds(30));
		}

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(0, 0);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		// Reads the size from a PNG's header or a JPEG's frame marker; the pixels are not kept.
		public void LoadImageIntoTexture(Texture2D tex)
		{
			byte[] b = body;
			if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P')
			{
				tex.width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
				tex.height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				return;
			}
			for (int i = 2; i + 8 < b.Length && b[0] == 0xFF && b[1] == 0xD8;)
			{
				int marker = b[i + 1], length = b[i + 2] << 8 | b[i + 3];
				if (marker >= 0xC0 && marker <= 0xC2)
				{
					tex.height = b[i + 5] << 8 | b[i + 6];
					tex.width = b[i + 7] << 8 | b[i + 8];
					return;
				}
				i += 2 + length;
			}
			tex.width = tex.height = 8;
		}

		public void Dispose() { }
	}
}
