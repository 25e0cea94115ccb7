using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The game server client (Api, ApiPendingActions) against the server's stand-in: the device
/// known again by its auth token, actions made offline delivered once the server answers, and a
/// progress reset (also of the best scores kept on the device). The first sign-in and going
/// offline are StartTests' (the loading chain).
/// </summary>
public class ApiTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();
	private Backend.Server _server;

	public void Dispose()
	{
		_server?.stop();
		_device.Dispose();
	}

	[Fact]
	public void SigningInAgainOnTheDeviceGetsTheSamePlayer()
	{
		_server = Backend.Server.start();
		Player first = TestDevice.signIn();
		Assert.NotNull(_server.getPlayer(first.playerId));

		Player second = TestDevice.signIn();

		Assert.Equal(first.playerId, second.playerId);
		Assert.Equal(2, second.launch);
		Assert.Equal(1, _server.playerCount);
	}

	[Fact]
	public void ActionMadeOfflineIsDeliveredAfterSignIn()
	{
		Player offline = TestDevice.signIn();
		Assert.True(ApiOnline.isOfflinePlayerId(offline.playerId));
		ApiPendingActions.Instance.addAction(new ChangeNicknameAction { nickname = "Zebra" });
		Assert.Equal("Zebra", Api.Instance.currentPlayer.nickname);

		_server = Backend.Server.start();
		Player player = TestDevice.signIn();
		Assert.False(ApiOnline.isOfflinePlayerId(player.playerId));
		// LoadGame's init after each sign-in sends what is queued.
		ApiPendingActions.Instance.init();

		Assert.True(TestDevice.runFramesUntil(() => _server.getPlayer(player.playerId).nick == "Zebra" && !ApiPendingActions.Instance.hasPendingActions()));
		Assert.Equal("Zebra", Api.Instance.currentPlayer.nickname);
	}

	[Fact]
	public void ActionQueuedOfflineIsDeliveredAtTheNextRunsOnlineStart()
	{
		Assert.False(StartTests.runStart().online);
		ApiPendingActions.Instance.addAction(new ChangeNicknameAction { nickname = "Zebra" });

		// A new run on the same device: only what the device stored is kept.
		EngineLoop.Reset();
		Api.relogin();
		_server = Backend.Server.start();
		StartTests.Probe probe = StartTests.runStart();
		Assert.True(probe.online);

		string id = probe.player.playerId;
		Assert.True(TestDevice.runFramesUntil(() => _server.getPlayer(id).nick == "Zebra" && !ApiPendingActions.Instance.hasPendingActions()));
		Assert.Equal("Zebra", Api.Instance.currentPlayer.nickname);
	}

	[Fact]
	public void ResetProgressClearsThePlayerOnBothSides()
	{
		_server = Backend.Server.start();
		string id = TestDevice.signIn().playerId;
		LevelManager.Instance.setLevelScore(1, 900, 0);
		Assert.True(TestDevice.runFramesUntil(() => _server.getPlayer(id).level.Count == 1));

		bool? result = null;
		Api.Instance.resetProgress(delegate (bool success) { result = success; });
		Assert.True(TestDevice.runFramesUntil(() => result != null));

		Assert.True(result);
		Assert.Empty(_server.getPlayer(id).level);
		Assert.Equal(0, _server.getPlayer(id).coins);
		Assert.Empty(Api.Instance.currentPlayer.level);
		Assert.Equal(0, Api.Instance.currentPlayer.coins);
		Assert.Equal(0, LevelManager.Instance.getPlayerScore(Api.Instance.currentPlayer, 1));
	}
}
