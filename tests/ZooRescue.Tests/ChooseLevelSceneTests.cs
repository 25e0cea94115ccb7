using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The map's launch: ChooseLevelScene's launch routes, run one after another as showOnLaunch runs
/// them, after a signed-in start.
/// </summary>
public class ChooseLevelSceneTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();

	public void Dispose()
	{
		_device.Dispose();
	}

	/// <summary>
	/// Runs the launch routes of a fresh start; true once the last one has called back.
	/// </summary>
	static bool runLaunchRoutes(GameScene scene)
	{
		var routes = (List<MiniRoute>)typeof(ChooseLevelScene).GetField("Launch_Routes_Order", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		bool done = false;
		MiniRouteRunner.startMiniRoute(scene, new MiniRouteParams { freshStart = true }, routes, () => done = true);
		return TestDevice.runFramesUntil(() => done);
	}

	[Fact]
	public void LaunchRoutesCallBackWithAndWithoutACustomPromo()
	{
		Backend.Server server = Backend.Server.start();
		try
		{
			Assert.True(StartTests.runStart().online);
			GameScene map = new GameObject("map").AddComponent<ManagersTests.TestScene>();
			List<PromoGame> custom = Api.Instance.promoGames.getZone(PromoGames.ZoneCustom);
			Assert.Equal(new[] { "dog-blast", "granny-farm" }, custom.ConvertAll(game => game.customId));

			// A new player is below the custom promos' level, so each route declines.
			Assert.True(runLaunchRoutes(map));
			custom.Clear();
			Assert.True(runLaunchRoutes(map));
		}
		finally
		{
			server.stop();
		}
	}
}
