using System;
using System.Threading;
using Sources.Economics.PiggyEvent;
using UnityEngine;
using Xunit;

/// <summary>
/// What the game changes on the device reaching the server stand-in and coming back in its answers:
/// the pending actions of the piggy bank event.
/// </summary>
public class ServerSyncTests
{
	private static void runFrames(Func<bool> done)
	{
		for (int frame = 0; frame < 1000 && !done(); frame++)
		{
			EngineLoop.RunFrame();
			Thread.Sleep(2);
		}
	}

	[Fact]
	public void PiggyEventStartedOnTheDeviceIsKeptByTheServer()
	{
		Backend.Server server = Backend.Server.start();
		try
		{
			Assert.True(StartTests.runStart().online);
			string id = Api.Instance.currentPlayer.playerId;

			PiggyEventManager.Instance.startPiggyEvent();
			long start = Api.Instance.currentPlayer.piggyStart;
			runFrames(() => ApiPendingActions.Instance.getPendingCount() == 0 && server.getPlayer(id).piggyStart != 0);

			// The server's answer replaces the player: the event is still on.
			Assert.Equal(start, server.getPlayer(id).piggyStart);
			Assert.Equal(start, Api.Instance.currentPlayer.piggyStart);
			Assert.True(PiggyEventManager.Instance.isPiggyEventActive());
		}
		finally
		{
			server.stop();
		}
	}
}
