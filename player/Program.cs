/*
 * Builds a Runner from a prefs path and an optional seed, taken from environment variables and
 * overridden by argument pairs, starts it, then passes each standard-input line to it until it
 * sets Quit or input ends.
 */
using System;
using System.IO;

namespace Player
{
	/// <summary>Starts the game and reads the player's commands from standard input, one a line.</summary>
	static class Program
	{
		static int Main(string[] args)
		{
			string prefs = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "playerprefs.txt";
			string seedText = Environment.GetEnvironmentVariable("PLAYER_SEED");
			// Flags are read as pairs, so unknown flags and a trailing lone argument are skipped:
			// "--seed 7 --prefs" sets only the seed.
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--prefs") prefs = args[i + 1];
				else if (args[i] == "--seed") seedText = args[i + 1];
			}
			int seed;
			// A missing or non-numeric seed becomes null, not zero.
			Runner runner = new Runner(Console.Out, Path.GetFullPath(prefs), int.TryParse(seedText, out seed) ? seed : (int?)null);
			runner.Start();
			string line;
			while (!runner.Quit && (line = Console.ReadLine()) != null)
				runner.Execute(line);
			return 0;
		}
	}
}
