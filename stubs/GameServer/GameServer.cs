// Stand-in for the game's online server on 127.0.0.1: the endpoint document, the account configuration and the
// signed-in requests (token, balance, deposit, withdraw, state, high score), each user's data kept in memory.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Users are named by the sign-in SDK's "Authorization: Bearer NAME" header. Replies carry a Checksum header, the
/// HMAC-SHA256 of their text under the shared key; a deposit, withdrawal or high score must come with the current
/// token in its path and, as its body, the checksum of its path arguments and that token.
/// </summary>
public sealed class GameServer : IDisposable
{
	public const string SERVICES = "/city/services/city/mycity/";
	public const int DEFAULT_PORT = 8450;

	private sealed class Account
	{
		public string token;
		public int balance;
		public string state = string.Empty;
		public readonly Dictionary<string, int> highScores = new Dictionary<string, int>();
	}

	private readonly HttpListener m_listener = new HttpListener();
	private readonly string m_key;
	private readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();
	private readonly List<string> m_requests = new List<string>();
	private TaskCompletionSource<bool> m_release = Released();

	/// <summary>The document's Cache-Control header; none when null.</summary>
	public string cacheControl = "max-age=3600";
	/// <summary>Above 0, this version of the game is retired.</summary>
	public int killSwitch;
	public string minimumVersion = "1";

	/// <summary>The shared key: GAME_API_KEY, the game's own setting, unless given.</summary>
	public GameServer(int port = 0, string key = null)
	{
		m_key = key ?? Environment.GetEnvironmentVariable("GAME_API_KEY") ?? "citygame-local";
		this.port = port != 0 ? port : FreePort();
		m_listener.Prefixes.Add(url + "/");
		m_listener.Start();
		Task.Run(Listen);
	}

	public int port { get; }

	public string url { get { return "http://127.0.0.1:" + port; } }

	/// <summary>Every request so far, as "METHOD path".</summary>
	public string[] requests { get { lock (m_requests) return m_requests.ToArray(); } }

	public int Balance(string user) { lock (m_accounts) return Get(user).balance; }

	public string State(string user) { lock (m_accounts) return Get(user).state; }

	public int HighScore(string user, string game)
	{
		lock (m_accounts)
		{
			int score;
			return Get(user).highScores.TryGetValue(game, out score) ? score : 0;
		}
	}

	/// <summary>Requests from now on are taken but not answered until Release.</summary>
	public void Hold() { m_release = new TaskCompletionSource<bool>(); }

	public void Release() { m_release.TrySetResult(true); }

	public void Dispose()
	{
		Release();
		m_listener.Close();
	}

	public static string Sign(string text, string key)
	{
		using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
			return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}

	public static void Main(string[] args)
	{
		using (GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : DEFAULT_PORT))
		{
			Console.WriteLine("Game server on " + server.url + " (Ctrl+C ends it)");
			Thread.Sleep(Timeout.Infinite);
		}
	}

	private static TaskCompletionSource<bool> Released()
	{
		TaskCompletionSource<bool> released = new TaskCompletionSource<bool>();
		released.SetResult(true);
		return released;
	}

	private static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int free = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return free;
	}

	private async Task Listen()
	{
		while (m_listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await m_listener.GetContextAsync();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
			{
				return;
			}
			_ = Task.Run(() => Handle(context));
		}
	}

	private async Task Handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string path = request.Url.AbsolutePath;
		lock (m_requests) m_requests.Add(request.HttpMethod + " " + path);
		await m_release.Task;
		string body;
		using (System.IO.StreamReader reader = new System.IO.StreamReader(request.InputStream, Encoding.UTF8))
			body = reader.ReadToEnd();
		HttpListenerResponse response = context.Response;
		string text;
		try
		{
			text = Answer(request, path, body, response);
			response.AddHeader("Checksum", Sign(text, m_key));
		}
		catch (Exception e)
		{
			response.StatusCode = e is Refusal refusal ? refusal.status : 400;
			text = e.Message;
		}
		try
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
		catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
		{
		}
	}

	private sealed class Refusal : Exception
	{
		public readonly int status;

		public Refusal(int status, string message) : base(message) { this.status = status; }
	}

	private string Answer(HttpListenerRequest request, string path, string body, HttpListenerResponse response)
	{
		string[] parts = path.Trim('/').Split('/');
		if (parts.Length == 4 && parts[1] == "go" && parts[3] == "android")
		{
			response.ContentType = "text/xml";
			if (cacheControl != null) response.AddHeader("Cache-Control", cacheControl);
			return Document(parts[0]);
		}
		if (path.EndsWith("/services/account/apiconfigservice.ashx"))
		{
			response.ContentType = "application/json";
			return "{\"experience\":\"city\",\"locale\":\"" + parts[2] + "\"}";
		}
		if (path.StartsWith("/legal/"))
		{
			response.ContentType = "text/html";
			return "<html><body>" + path.Substring(7) + "</body></html>";
		}
		if (!path.StartsWith(SERVICES)) throw new Refusal(404, "Not found");

		string user = User(request);
		string[] service = path.Substring(SERVICES.Length).Split('/');
		response.ContentType = "application/json";
		lock (m_accounts)
		{
			Account account = Get(user);
			switch (service[0] + "/" + service[1])
			{
			case "token.svc/get":
				account.token = Guid.NewGuid().ToString("N");
				return account.token;
			case "currency.svc/balance":
				return "{\"balance\":" + account.balance + "}";
			case "state.svc/get":
				return account.state;
			case "state.svc/put":
				account.state = body;
				return "{}";
			case "currency.svc/deposit":
				account.balance += Amount(Signed(account, service, body)[0]);
				return "{\"balance\":" + account.balance + "}";
			case "currency.svc/withdraw":
				int amount = Amount(Signed(account, service, body)[0]);
				if (amount > account.balance) throw new Refusal(409, "Balance too low");
				account.balance -= amount;
				return "{\"balance\":" + account.balance + "}";
			case "highscore.svc/save":
				string[] score = Signed(account, service, body);
				int best;
				account.highScores.TryGetValue(score[0], out best);
				account.highScores[score[0]] = Math.Max(best, Amount(score[1]));
				return "{\"highscore\":" + account.highScores[score[0]] + "}";
			default:
				throw new Refusal(404, "Not found");
			}
		}
	}

	private string Document(string locale)
	{
		return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n"
			+ "  <warning>Warning</warning>\n  <ok>Ok</ok>\n"
			+ "  <killswitch>" + killSwitch + "</killswitch>\n"
			+ "  <killswitchtext>This version of the game is no longer supported.</killswitchtext>\n"
			+ "  <minimumversion>" + minimumVersion + "</minimumversion>\n"
			+ "  <minimumversiontext>A new version of the game is available. Please update.</minimumversiontext>\n"
			+ "  <commonconfigurations><privacypolicy><endpoints>\n"
			+ "    <privacypolicy>" + url + "/legal/privacy?lang=" + locale + "&amp;app=city</privacypolicy>\n"
			+ "    <cookiepolicy>" + url + "/legal/cookie?lang=" + locale + "&amp;app=city</cookiepolicy>\n"
			+ "  </endpoints></privacypolicy></commonconfigurations>\n"
			+ "  <endpoints>\n"
			+ "    <legoidconfiguration>" + url + "/r/account2/" + locale + "/services/account/apiconfigservice.ashx?version=2</legoidconfiguration>\n"
			+ "    <token-get>" + url + SERVICES + "token.svc/get</token-get>\n"
			+ "    <currency-balance>" + url + SERVICES + "currency.svc/balance</currency-balance>\n"
			+ "    <currency-deposit>" + url + SERVICES + "currency.svc/deposit/{amount}/{token}</currency-deposit>\n"
			+ "    <currency-withdraw>" + url + SERVICES + "currency.svc/withdraw/{amount}/{token}</currency-withdraw>\n"
			+ "    <highscore-save>" + url + SERVICES + "highscore.svc/save/{gameid}/{score}/{token}</highscore-save>\n"
			+ "    <state-get>" + url + SERVICES + "state.svc/get</state-get>\n"
			+ "    <state-put>" + url + SERVICES + "state.svc/put</state-put>\n"
			+ "  </endpoints>\n</configuration>\n";
	}

	private static string User(HttpListenerRequest request)
	{
		string authorization = request.Headers["Authorization"] ?? string.Empty;
		if (!authorization.StartsWith("Bearer ") || authorization.Length == 7) throw new Refusal(401, "Not signed in");
		return authorization.Substring(7);
	}

	private Account Get(string user)
	{
		Account account;
		if (!m_accounts.TryGetValue(user, out account)) m_accounts[user] = account = new Account();
		return account;
	}

	/// <summary>The path arguments before the token, once the token is the user's and the body their checksum.</summary>
	private string[] Signed(Account account, string[] service, string body)
	{
		string[] args = service[2..^1];
		string token = service[^1];
		if (account.token == null || token != account.token) throw new Refusal(403, "Bad token");
		if (body != Sign(string.Concat(args) + token, m_key)) throw new Refusal(403, "Bad checksum");
		return args;
	}

	private static int Amount(string text)
	{
		int amount;
		if (!int.TryParse(text, out amount) || amount < 0) throw new Refusal(400, "Bad amount");
		return amount;
	}
}
