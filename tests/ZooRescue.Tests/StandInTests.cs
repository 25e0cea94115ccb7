using System;
using Xunit;

/// <summary>
/// The outside services' stand-ins as the game's own code reaches them: the store answers a
/// purchase as not made.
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
}
