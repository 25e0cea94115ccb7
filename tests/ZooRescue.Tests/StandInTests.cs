using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The outside services' stand-ins as the game's own code reaches them: the store answers a
/// purchase as not made; messaging's token and the push permission take a push to the server.
/// </summary>
public class StandInTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();

	public void Dispose()
	{
		_device.Dispose();
	}

	[Fact]
	public void PurchaseEndsUnpaid()
	{
		Backend.Server server = Backend.Server.start();
		try
		{
			Assert.True(StartTests.runStart().online);
			Player player = Api.Instance.currentPlayer;
			int coins = player.coins;

			PaymentsManager.PaymentResult result = null;
			PaymentsManager.Instance.buyProduct(ProductId.getInAppProduct(ProductId.InApp_Coins1),
				new PaymentParams(RefererCategory.LevelScene), r => result = r);
			Assert.True(TestDevice.runFramesUntil(() => result != null));

			// The server gave the payment its id; the store then did not take the money.
			Assert.True(result.canceled);
			Assert.False(result.canceledNetworkError);
			Assert.False(string.IsNullOrEmpty(result.paymentId));
			Assert.Equal(coins, Api.Instance.currentPlayer.coins);
			Assert.Empty(server.getPlayer(player.playerId).pendingPayments);
		}
		finally
		{
			server.stop();
		}
	}

	[Fact]
	public void LivesPushReachesTheServerInAnUnaidedRun()
	{
		Backend.Server server = Backend.Server.start();
		try
		{
			// The start as the engine player makes it, from the first scene's Launcher; the launch
			// reminders reach the server on the way.
			new GameObject("Launcher").AddComponent<Launcher>();
			Assert.True(TestDevice.runFramesUntil(() => server.getPlayer(Api.Instance.currentPlayer.playerId)?.plannedPushes.Count > 0));
			string id = Api.Instance.currentPlayer.playerId;

			bool? started = null;
			new LivesRoute(null).startUseLifeRoute(delegate (bool success) { started = success; });

			Assert.True(started);
			// "lives": the type of the push for the time the lives are full again.
			Assert.True(TestDevice.runFramesUntil(() => server.getPlayer(id).plannedPushes.Exists(p => (string)p["pushTypeId"] == "lives")));
		}
		finally
		{
			server.stop();
		}
	}
}
