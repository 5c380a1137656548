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
			string scene = Scenes.Boot;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
					data = args[++i];
				else if (args[i] == "--scene" && i + 1 < args.Length && Array.IndexOf(Scenes.SdkTests, args[i + 1]) >= 0)
					scene = args[++i];
				else
				{
					Console.Error.WriteLine("usage: Host [--data DIR] [--scene " + string.Join("|", Scenes.SdkTests) + "]");
					return 2;
				}
			}
			Runner runner = new Runner(data, Console.Out);
			runner.Boot(scene);
			string line;
			while (!runner.Quit && (line = Console.In.ReadLine()) != null)
				runner.Execute(line);
			return 0;
		}
	}
}
