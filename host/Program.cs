// The start: Unity is the host that loads the game's scripts, and is not rebuilt. This program does
// its part and no more: it builds the scenes and prefabs, runs frames and reads typed commands from
// standard input, one a line (see the README).
using System;

static class Program
{
	static void Main()
	{
		Game.Start();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string output;
			try { output = Game.Run(line); }
			catch (FormatException) { output = "not a number: " + line; }
			if (output != "") Console.WriteLine(output);
		}
	}
}
