// Stand-in for the game server, run as a program: starts Backend.Server on its ports and serves until killed.
using System;
using System.Threading;

namespace Backend
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = Server.start();
			Console.WriteLine("[Backend] listening on " + string.Join(", ", server.prefixes));
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.WaitOne();
			server.stop();
		}
	}
}
