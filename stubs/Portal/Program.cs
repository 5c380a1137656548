// Stand-in for the maker's config portal and purchase-verification server, as a console program: it listens on a
// loopback port until it is stopped (Ctrl+C or a signal).
using System;
using System.Threading;

namespace Portal
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 0;
			if (args.Length != 2 || args[0] != "--port" || !int.TryParse(args[1], out port) || port < 0 || port > 65535)
			{
				Console.Error.WriteLine("usage: Portal --port N   (0: a free port)");
				return 2;
			}
			Server server = new Server(port, Console.Out);
			server.Start();
			Console.WriteLine("portal: listening on http://127.0.0.1:" + server.port + "/, serving " + server.folder);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
