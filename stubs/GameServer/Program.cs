// Stand-in for the game's servers: command-line host of GameServer.StandIn (dotnet run --project stubs/GameServer -- <port>).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 0;
			StandIn server = new StandIn();
			server.Start(port);
			Console.WriteLine(server.Url);
			Console.WriteLine("socket 127.0.0.1:" + server.SocketPort);
			Console.Out.Flush();
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
