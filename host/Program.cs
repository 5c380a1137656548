// The start: boots the game as the engine does, builds its scenes and reads the player's input from standard input.
using System;
using System.IO;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			string data = "data";
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
					data = args[++i];
				else
				{
					Console.Error.WriteLine("usage: Host [--data DIR]");
					return 2;
				}
			}
			Runner runner = new Runner(data, Console.Out);
			runner.Boot();
			string line;
			while (!runner.Quit && (line = Console.In.ReadLine()) != null)
				runner.Execute(line);
			return 0;
		}
	}
}
