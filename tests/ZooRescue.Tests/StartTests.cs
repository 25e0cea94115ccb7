using System;
using Xunit;

/// <summary>
/// The start's loading chain (ApiAuth.startAuth, as LoadGame runs it from the Launcher), with a
/// probe in place of the first scene that records who is signed in when the chain reaches it.
/// </summary>
public class StartTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();

	public void Dispose()
	{
		_device.Dispose();
	}

	internal class Probe
	{
		public bool reached;
		public Player player;
		public bool online;
	}

	/// <summary>
	/// Runs the chain on the test's device.
	/// </summary>
	internal static Probe runStart()
	{
		Probe probe = new Probe();
		LoadingTask firstScene = LoadingTaskSimple.create(delegate (CallbackVoid done)
		{
			probe.reached = true;
			probe.player = Api.Instance.currentPlayer;
			probe.online = ApiOnline.isOnline;
			done();
		});
		ApiAuth.Instance.startAuth(null, firstScene, () => { });

		TestDevice.runFramesUntil(() => probe.reached);
		return probe;
	}

	[Fact]
	public void StartSignsInOnTheServerAndReachesTheFirstScene()
	{
		Backend.Server server = Backend.Server.start();
		try
		{
			Probe probe = runStart();

			Assert.True(probe.reached);
			Assert.True(probe.online);
			Assert.False(string.IsNullOrEmpty(probe.player.playerId));
			Assert.False(ApiOnline.isOfflinePlayerId(probe.player.playerId));
			Assert.NotNull(server.getPlayer(probe.player.playerId));
		}
		finally
		{
			server.stop();
		}
	}

	[Fact]
	public void StartGoesOfflineWhenTheServerDoesNotAnswer()
	{
		Probe probe = runStart();

		Assert.True(probe.reached);
		Assert.False(probe.online);
		Assert.True(ApiOnline.isOfflinePlayerId(probe.player.playerId));
	}
}
