// Stand-in for the game's PHP server: a plain stand-in, loopback only, that keeps players in memory for its run.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 0;
			string version = "1.0";
			int startCoins = 100;
			string authority = null;
			for (int i = 0; i + 1 < args.Length; i += 2) {
				switch (args[i]) {
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--version": version = args[i + 1]; break;
					case "--start-coins": startCoins = int.Parse(args[i + 1]); break;
					case "--ca": authority = args[i + 1]; break;
					default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
				}
			}
			if (args.Length % 2 != 0) {
				Console.Error.WriteLine("usage: GameServer [--port N] [--version V] [--start-coins N] [--ca FILE]");
				return 2;
			}

			Server server = new Server(version, startCoins);
			int bound = server.Start(port);
			if (authority != null) System.IO.File.WriteAllText(authority, server.AuthorityPem);
			Console.Out.WriteLine("listening 127.0.0.1:" + bound);
			Console.Out.Flush();

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
