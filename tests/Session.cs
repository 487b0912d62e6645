// Plays the game through the start, as a player would, against its own server stand-in on a free
// loopback port; PlayerPrefs go to a fresh file. Tests run one at a time: the engine is one.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

sealed class Session : IDisposable
{
	readonly GameServer.Server server;
	readonly int port;
	readonly string prefs = Path.GetTempFileName(), authority = Path.GetTempFileName();
	readonly TextWriter console = Console.Out, log = Console.Error;
	/// <summary>What the game printed: analytics events and what the Google Play UI would show.</summary>
	public readonly StringWriter Printed = new StringWriter();
	/// <summary>The scripts' Debug.Log lines.</summary>
	public readonly StringWriter Logged = new StringWriter();

	public Session(string device = "device-1", int startCoins = 100, string version = "1.0", string player = null)
	{
		server = new GameServer.Server(version, startCoins);
		port = server.Start(0);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
		File.WriteAllText(authority, server.AuthorityPem);
		Environment.SetEnvironmentVariable("GAME_CA", authority);
		Environment.SetEnvironmentVariable("GAME_DEVICE", device);
		Environment.SetEnvironmentVariable("GAME_PLAYER", player);
		File.Delete(prefs);
		Console.SetOut(Printed);
		Console.SetError(Logged);
		UnityEngine.Random.InitState(1);
		Game.Start();
	}

	/// <summary>Runs the commands; returns what the last printed.</summary>
	public string Do(params string[] commands)
	{
		string output = "";
		foreach (string c in commands) output = Game.Run(c);
		return output;
	}

	/// <summary>Runs the commands on a device that does not trust the server's certificate.</summary>
	public void DoUntrusted(params string[] commands)
	{
		Environment.SetEnvironmentVariable("GAME_CA", null);
		try { Do(commands); }
		finally { Environment.SetEnvironmentVariable("GAME_CA", authority); }
	}

	public string Look() => Game.Look();

	/// <summary>The lines of the screen that begin with the given words.</summary>
	public string[] Lines(string start) => Look().Split('\n').Where(l => l.StartsWith(start)).ToArray();

	public string Label(string name) => Lines("label " + name + ": ").Select(l => l.Substring(("label " + name + ": ").Length)).FirstOrDefault();

	public static T Get<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().First(c => c.name == name);

	/// <summary>My object, or the enemy's, by name.</summary>
	public static Health Mine(string name) => UnityEngine.Object.FindObjectsOfType<Health>().First(h => h.name == name && h.IsOwner);
	public static Health Enemy(string name) => UnityEngine.Object.FindObjectsOfType<Health>().First(h => h.name == name && !h.IsOwner);

	/// <summary>Another device starts the game, with the same server.</summary>
	public void SwitchDevice(string device)
	{
		Environment.SetEnvironmentVariable("GAME_DEVICE", device);
		File.Delete(prefs);
		Game.Start();
	}

	/// <summary>From now on every request fails at once, as with no network.</summary>
	public void NetworkDown() => Environment.SetEnvironmentVariable("http_proxy", null);

	/// <summary>Ends the game and starts it again on this device.</summary>
	public void Restart() => Game.Start();

	/// <summary>Registers a player on this device and logs in, from the login view.</summary>
	public void Login(string name) => Do("type UsernameInput " + name, "click LoginButton", "wait 0.2");

	/// <summary>Asks the server stand-in directly, as another player's game would.</summary>
	public string Post(string path, string form)
	{
		using var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { UseProxy = false });
		var body = new System.Net.Http.StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
		return http.PostAsync("http://127.0.0.1:" + port + "/" + path, body).Result.Content.ReadAsStringAsync().Result;
	}

	/// <summary>Logs in and plays a level until its intro is over.</summary>
	public void StartLevel(int level)
	{
		Login("ann");
		PlayerPrefs.SetInt("Level", level);
		Do("click PlayButton", "wait 0.1", "click Level" + level, "wait 3.5");
	}

	/// <summary>Chooses a building, drags the pointer from my capital and confirms it there.</summary>
	public string Place(string icon, int drag)
	{
		Do("click " + icon, "drag " + drag, "wait 0.1");
		string result = Do("click ConfirmObjectButton", "wait 0.1");
		Do("drag " + -drag);
		return result;
	}

	/// <summary>Tops up the battle's money and places the buildings, in order.</summary>
	public void Build(int money, params (string icon, int drag)[] buildings)
	{
		PlayerPrefs.SetInt("Money", money);
		foreach ((string icon, int drag) in buildings) Place(icon, drag);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Console.SetError(log);
		server.Stop();
		File.Delete(prefs);
		File.Delete(authority);
		// ObjectPurchases.ChooseObjects strips the preview of parts that the
		// building's scripts, which it keeps, then fail without.
		Assert.DoesNotContain(Engine.Errors, e => !e.Split('\n')[0].Contains(" on ghost-"));
	}
}
