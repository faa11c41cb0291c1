using System;
using System.Linq;

namespace GameHost
{
	// The start: sets the game up, loads the hub, then runs typed commands from standard input,
	// printing the screen after each one. End of input quits like "quit".
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Environment.GetEnvironmentVariable("GAME_DATA");
			if (string.IsNullOrEmpty(data)) data = "data";
			int seed = Game.DefaultSeed;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed)) i++;
				else { Console.Error.WriteLine("usage: Host [--data DIR] [--seed N]"); return 2; }
			}
			Game.Setup(data, seed);
			Game.Start();
			Console.WriteLine(Game.Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				if (!Game.Command(line, out var message)) return 0;
				if (message != null) Console.WriteLine(message);
				Console.WriteLine(Game.Screen());
			}
			Game.Quit();
			return 0;
		}
	}
}
