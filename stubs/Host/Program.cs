// Stand-in for the engine player: starts the backend stand-in, points Resources and persistentDataPath at their folders, adds the Launcher to a new GameObject as the first scene does, and runs frames until the loading chain has ended (the Loading_Finished step of FirstSessionEvent is made).
// `Host solve LEVEL.json [TIMES]` then hands the level to SolverApi, as the page hosting the game does, and prints each SolverLevelResult as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	const int FrameLimit = 6000;

	public static int Main(string[] args)
	{
		string level = null;
		int times = 0;
		if (args.Length > 0)
		{
			if (args[0] != "solve" || args.Length < 2 || args.Length > 3 || (args.Length == 3 && !int.TryParse(args[2], out times)))
			{
				Console.Error.WriteLine("usage: Host [solve LEVEL.json [TIMES]]");
				return 2;
			}
			level = File.ReadAllText(args[1]);
		}

		Backend.Server server = null;
		try
		{
			server = Backend.Server.start();
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("[Host] backend stand-in not started: " + e.Message);
		}

		// A new device each run: the game's saved state lives in a folder of its own.
		string data = Path.Combine(Path.GetTempPath(), "zoo-rescue-host-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		try
		{
			EngineLoop.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
			EngineLoop.PersistentDataPath = data;

			new GameObject("Launcher").AddComponent<Launcher>();
			if (!runFramesUntil(() => FirstSession.isStepMade(FirstSessionEvent.Loading_Finished)))
			{
				Console.Error.WriteLine("[Host] the loading chain did not end within " + FrameLimit + " frames");
				return 1;
			}
			Console.WriteLine("[Host] loading finished at frame " + Time.frameCount);

			if (level != null && !solve(level, times))
			{
				Console.Error.WriteLine("[Host] the solver gave no result within " + FrameLimit + " frames");
				return 1;
			}
			return 0;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("[Host] " + e);
			return 1;
		}
		finally
		{
			if (server != null)
				server.stop();
			Directory.Delete(data, true);
		}
	}

	static bool solve(string level, int times)
	{
		List<SolverLevelResult> results = null;
		if (times <= 0)
		{
			results = new List<SolverLevelResult> { SolverApi.solveLevel(level) };
		}
		else
		{
			SolverApi.solverLevelMultiple(level, times, list => results = list);
			if (!runFramesUntil(() => results != null))
				return false;
		}
		foreach (SolverLevelResult result in results)
			Console.WriteLine(result.toJSON().ToString());
		return true;
	}

	// Frames run back to back, with a short pause so that answers from the network can arrive.
	static bool runFramesUntil(Func<bool> done)
	{
		for (int frame = 0; frame < FrameLimit; frame++)
		{
			if (done())
				return true;
			EngineLoop.RunFrame();
			Thread.Sleep(2);
		}
		return done();
	}
}
