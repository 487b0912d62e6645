// Stand-in for the game's PHP server: a plain stand-in, loopback only, that keeps players in memory for its run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public class Server
	{
		class Player
		{
			public int Id;
			public string Name, Device, Password = "", Email = "";
			public int Coins, Win, Lost;
			public Dictionary<string, int> Research = new Dictionary<string, int> {
				["research_building"] = 0, ["research_power"] = 0, ["research_money"] = 0, ["research_accuracy"] = 0
			};
			public List<Dictionary<string, object>> Layout = new List<Dictionary<string, object>>();
			public List<(int From, int Amount)> Records = new List<(int From, int Amount)>();
		}

		static readonly Dictionary<string, string> ResearchKeys = new Dictionary<string, string> {
			["money_increase"] = "research_money", ["shooting_accuracy"] = "research_accuracy",
			["building_cost"] = "research_building", ["power_required"] = "research_power"
		};

		readonly string version;
		readonly int startCoins;
		readonly object gate = new object();
		readonly List<Player> players = new List<Player>();
		readonly X509Certificate2 authority = Authority();
		readonly Dictionary<string, X509Certificate2> certificates = new Dictionary<string, X509Certificate2>();
		TcpListener listener;
		byte[] blankJpeg;

		/// <summary>The certificate that signs the server's own, in PEM: what a device that trusts this server holds.</summary>
		public string AuthorityPem => authority.ExportCertificatePem();

		public Server(string version, int startCoins)
		{
			this.version = version;
			this.startCoins = startCoins;
		}

		public int Start(int port)
		{
			blankJpeg = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "blank.jpg"));
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Task.Run(AcceptLoop);
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			listener?.Stop();
		}

		async Task AcceptLoop()
		{
			while (true) {
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Handle(client));
			}
		}

		async Task Handle(TcpClient client)
		{
			using (client)
			using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(30))) {
				try {
					await Serve(client.GetStream(), cts.Token);
				}
				catch (Exception) {
				}
			}
		}

		async Task Serve(Stream stream, CancellationToken token)
		{
			byte[] buf = new byte[8192];
			int len = 0, headerEnd;
			while ((headerEnd = BlankLine(buf, len)) < 0) {
				if (len == buf.Length) {
					if (len >= 65536) return;
					Array.Resize(ref buf, len * 2);
				}
				int n = await stream.ReadAsync(buf, len, buf.Length - len, token);
				if (n == 0) return;
				len += n;
			}
			string[] lines = Encoding.Latin1.GetString(buf, 0, headerEnd).Split("\r\n");
			string[] request = lines[0].Split(' ');
			if (request[0] == "CONNECT" && request.Length == 3) {
				// HTTPS through the proxy: the tunnel ends here, in TLS, with a certificate for the host it names.
				byte[] established = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
				await stream.WriteAsync(established, 0, established.Length, token);
				using (SslStream tls = new SslStream(stream)) {
					await tls.AuthenticateAsServerAsync(CertificateFor(request[1].Split(':')[0]));
					await Serve(tls, token);
				}
				return;
			}
			int contentLength = 0;
			bool expectContinue = false;
			for (int i = 1; i < lines.Length; i++) {
				int colon = lines[i].IndexOf(':');
				if (colon <= 0) continue;
				string name = lines[i].Substring(0, colon).Trim().ToLowerInvariant();
				string value = lines[i].Substring(colon + 1).Trim();
				if (name == "content-length") int.TryParse(value, out contentLength);
				if (name == "expect" && value.ToLowerInvariant() == "100-continue") expectContinue = true;
			}
			if (request.Length < 3 || contentLength < 0 || contentLength > 1 << 20) {
				await Send(stream, 400, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("bad request"), token);
				return;
			}
			byte[] body = new byte[contentLength];
			int have = Math.Min(len - (headerEnd + 4), contentLength);
			Array.Copy(buf, headerEnd + 4, body, 0, have);
			if (have < contentLength && expectContinue) {
				byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
				await stream.WriteAsync(cont, 0, cont.Length, token);
			}
			while (have < contentLength) {
				int n = await stream.ReadAsync(body, have, contentLength - have, token);
				if (n == 0) return;
				have += n;
			}
			(int status, string type, byte[] data) = Answer(request[1], Encoding.UTF8.GetString(body));
			await Send(stream, status, type, data, token);
		}

		static X509Certificate2 Authority()
		{
			ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
			CertificateRequest request = new CertificateRequest("CN=Game server stand-in", key, HashAlgorithmName.SHA256);
			request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
			request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign, true));
			return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
		}

		X509Certificate2 CertificateFor(string host)
		{
			lock (certificates) {
				if (!certificates.TryGetValue(host, out X509Certificate2 certificate)) {
					ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
					CertificateRequest request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
					SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
					names.AddDnsName(host);
					request.CertificateExtensions.Add(names.Build());
					using (X509Certificate2 signed = request.Create(authority, authority.NotBefore, authority.NotAfter, Guid.NewGuid().ToByteArray()))
						certificates[host] = certificate = signed.CopyWithPrivateKey(key);
				}
				return certificate;
			}
		}

		static int BlankLine(byte[] buf, int len)
		{
			for (int i = 0; i + 3 < len; i++)
				if (buf[i] == '\r' && buf[i + 1] == '\n' && buf[i + 2] == '\r' && buf[i + 3] == '\n') return i;
			return -1;
		}

		static async Task Send(Stream stream, int status, string type, byte[] data, CancellationToken token)
		{
			string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request";
			string head = "HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: " + type + "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
			byte[] headBytes = Encoding.ASCII.GetBytes(head);
			await stream.WriteAsync(headBytes, 0, headBytes.Length, token);
			await stream.WriteAsync(data, 0, data.Length, token);
			await stream.FlushAsync(token);
		}

		static void ParseForm(string text, Dictionary<string, string> fields)
		{
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				fields[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static (int, string, byte[]) Text(string text) => (200, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));

		static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static (int, string, byte[]) Json(object value) => (200, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(value, JsonOptions));

		(int, string, byte[]) Answer(string target, string body)
		{
			// Proxy-style requests carry an absolute URI; only the path counts, whatever the host.
			int scheme = target.IndexOf("://");
			if (scheme >= 0) {
				int slash = target.IndexOf('/', scheme + 3);
				target = slash < 0 ? "/" : target.Substring(slash);
			}
			int question = target.IndexOf('?');
			string path = question < 0 ? target : target.Substring(0, question);
			Dictionary<string, string> f = new Dictionary<string, string>();
			if (question >= 0) ParseForm(target.Substring(question + 1), f);
			ParseForm(body, f);
			string Field(string name) => f.TryGetValue(name, out string v) ? v : "";
			int Number(string name) => int.TryParse(Field(name), out int n) ? n : 0;

			string[] segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			string last = segments.Length > 0 ? segments[segments.Length - 1] : "";
			if (segments.Length >= 2 && segments[segments.Length - 2] == "avatars" && last.EndsWith(".jpg"))
				return (200, "image/jpeg", blankJpeg);

			lock (gate) {
				switch (last) {
					case "version.php":
						return Text(version);
					case "login-check.php": {
						string name = Field("username");
						if (name == "") return Json(Fields(null, 0));
						Player p = ByName(name);
						if (p == null) return Json(Fields(Register(name, Field("device")), 2));
						return Json(Fields(p, p.Device == Field("device") ? 1 : 3));
					}
					case "NEW-LOGIN.php": {
						Player p = ByName(Field("username"));
						if (p == null || p.Password == "" || p.Password != Field("password"))
							return Json(new Dictionary<string, object> { ["status"] = 0 });
						Dictionary<string, object> answer = Fields(p, 1);
						answer["username"] = p.Name;
						return Json(answer);
					}
					case "NEW-SET-PASSWORD.php": {
						Player p = ByName(Field("username"));
						if (p == null || p.Device != Field("device")) return Text("0");
						p.Password = Field("password");
						p.Email = Field("email");
						return Text("1");
					}
					case "FACEBOOK-LOG-REG.php": {
						string name = Field("username");
						if (name == "") return Json(new Dictionary<string, object> { ["status"] = 0 });
						Player p = ByName(name) ?? Register(name, Field("device"));
						return Json(new Dictionary<string, object> {
							["status"] = 1, ["username"] = p.Name, ["userid"] = p.Id, ["multiplayer"] = 0, ["serial"] = "",
							["color"] = "000000", ["balance"] = 0, ["playtime"] = 0, ["trophy"] = 0,
							["coins"] = p.Coins, ["win"] = p.Win, ["lost"] = p.Lost
						});
					}
					case "points.php": {
						Player p = ById(Number("userid"));
						if (p != null) {
							int amount = Number("amount");
							p.Coins += amount;
							if (amount > 0) p.Win++; else p.Lost++;
							Player from = players.Find(q => q.Device == Field("device"));
							p.Records.Add((from?.Id ?? 0, amount));
						}
						return Json(new Dictionary<string, object> { ["coins"] = p?.Coins ?? 0, ["win"] = p?.Win ?? 0, ["lost"] = p?.Lost ?? 0 });
					}
					case "research.php": {
						string research = Field("research");
						Player p = ById(Number("userid"));
						if (p == null || !ResearchKeys.TryGetValue(research, out string key))
							return Json(new Dictionary<string, object> { ["coins"] = 0, ["level"] = 0, ["type"] = research });
						int price = Number("price");
						if (p.Coins >= price) {
							p.Coins -= price;
							p.Research[key]++;
						}
						return Json(new Dictionary<string, object> { ["coins"] = p.Coins, ["level"] = p.Research[key], ["type"] = research });
					}
					case "layout.php": {
						Player p = ById(Number("userid"));
						Dictionary<string, object> answer = new Dictionary<string, object> {
							["layout"] = p?.Layout ?? new List<Dictionary<string, object>>()
						};
						foreach (string key in new[] { "research_accuracy", "research_building", "research_power", "research_money" })
							answer[key] = p?.Research[key] ?? 0;
						return Json(answer);
					}
					case "update-layout.php": {
						Player p = ById(Number("userid"));
						if (p == null || p.Device != Field("device")) return Text("0");
						List<Dictionary<string, object>> layout = ParseLayout(Field("json"));
						if (layout == null) return Text("0");
						p.Layout = layout;
						return Text("1");
					}
					case "strongholds.php": {
						int me = Number("userid");
						List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
						foreach (Player p in players)
							if (p.Id != me && p.Layout.Count > 0)
								list.Add(new Dictionary<string, object> { ["userid"] = p.Id, ["username"] = p.Name });
						return Json(new Dictionary<string, object> { ["players"] = list });
					}
					case "records.php": {
						Player p = ById(Number("userid"));
						List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
						if (p != null)
							for (int i = p.Records.Count - 1; i >= 0; i--)
								list.Add(new Dictionary<string, object> {
									["userid"] = p.Records[i].From, ["username"] = ById(p.Records[i].From)?.Name ?? "", ["amount"] = p.Records[i].Amount
								});
						return Json(new Dictionary<string, object> { ["records"] = list });
					}
					default:
						return (404, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes("not found"));
				}
			}
		}

		// The client sends its objects joined with a leading comma: ",{...},{...}" (or nothing).
		static List<Dictionary<string, object>> ParseLayout(string json)
		{
			json = json.Trim();
			if (json.StartsWith(",")) json = json.Substring(1);
			List<Dictionary<string, object>> layout = new List<Dictionary<string, object>>();
			try {
				using (JsonDocument doc = JsonDocument.Parse("[" + json + "]")) {
					foreach (JsonElement item in doc.RootElement.EnumerateArray()) {
						if (item.ValueKind != JsonValueKind.Object) return null;
						Dictionary<string, object> entry = new Dictionary<string, object>();
						foreach (string key in new[] { "object", "x", "y" })
							entry[key] = !item.TryGetProperty(key, out JsonElement v) ? ""
								: v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
						layout.Add(entry);
					}
				}
			}
			catch (JsonException) {
				return null;
			}
			return layout;
		}

		Player ByName(string name) => players.Find(p => p.Name == name);

		Player ById(int id) => players.Find(p => p.Id == id);

		Player Register(string name, string device)
		{
			Player p = new Player { Id = players.Count + 1, Name = name, Device = device, Coins = startCoins };
			players.Add(p);
			return p;
		}

		static Dictionary<string, object> Fields(Player p, int status)
		{
			Dictionary<string, object> answer = new Dictionary<string, object> {
				["status"] = status, ["userid"] = p?.Id ?? 0, ["coins"] = p?.Coins ?? 0, ["win"] = p?.Win ?? 0, ["lost"] = p?.Lost ?? 0
			};
			foreach (string key in new[] { "research_building", "research_power", "research_money", "research_accuracy" })
				answer[key] = p?.Research[key] ?? 0;
			return answer;
		}
	}
}
