using System;
using Sources.Economics.PiggyEvent;
using UnityEngine;
using Xunit;

/// <summary>
/// What the game changes on the device reaching the server stand-in and coming back in its answers:
/// the pending actions of the piggy bank event, a paid store purchase (PaymentsManager.buyProduct,
/// the server's status check and acceptance) crediting what the product gives, also once at the next
/// start when the game stopped before the check, and a push planned again (LifeManager.useLife) replacing the one the server holds.
/// </summary>
public class ServerSyncTests : IDisposable
{
	private readonly TestDevice _device = new TestDevice();

	public void Dispose()
	{
		_device.Dispose();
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
			TestDevice.runFramesUntil(() => ApiPendingActions.Instance.getPendingCount() == 0 && server.getPlayer(id).piggyStart != 0);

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

	[Fact]
	public void PaidCoinsPurchaseIsCreditedWhenTheServerAcceptsIt()
	{
		Backend.Server server = Backend.Server.start();
		PaymentProvider.testAnswerPaid = true;
		try
		{
			Assert.True(StartTests.runStart().online);
			int coins = Api.Instance.currentPlayer.coins;
			InAppProduct product = ProductId.getInAppProduct(ProductId.InApp_Coins1);

			PaymentsManager.PaymentResult paid = null;
			PaymentsManager.Instance.buyProduct(product, new PaymentParams(RefererCategory.ChooseLevelScene), r => paid = r);
			TestDevice.runFramesUntil(() => paid != null);
			Assert.False(paid.canceled);

			ApiPayments.TransactionStatus? status = null;
			ApiPayments.Instance.isTransactionFinished(paid, (ok, s) => status = s);
			TestDevice.runFramesUntil(() => status != null);
			Assert.Equal(ApiPayments.TransactionStatus.Finished, status);
			// The store's purchase is consumed once the server holds the payment.
			Assert.Null(PaymentProvider.Instance.getTransactionId(paid.storeProduct));

			PendingPayment pending = Assert.Single(Api.Instance.currentPlayer.pendingPayments);
			bool? accepted = null;
			ApiPayments.Instance.acceptPaymentId(pending, ok => accepted = ok);
			TestDevice.runFramesUntil(() => accepted != null);

			Assert.True(accepted);
			int given = PricelistManager.Instance.getCoinsQuantityById(ProductId.InApp_Coins1, PricelistManager.Type.Payments);
			Assert.True(given > 0);
			Assert.Equal(coins + given, Api.Instance.currentPlayer.coins);
			Assert.Equal(new[] { 1 }, Api.Instance.currentPlayer.paymentHistory.ToArray());
			Assert.Empty(Api.Instance.currentPlayer.pendingPayments);
		}
		finally
		{
			PaymentProvider.testAnswerPaid = false;
			server.stop();
		}
	}

	[Fact]
	public void ReplannedLivesPushReplacesTheWaitingOne()
	{
		Backend.Server server = Backend.Server.start();
		try
		{
			Assert.True(StartTests.runStart().online);
			string id = Api.Instance.currentPlayer.playerId;
			// The device's push token arrives (the reminders queued at the start go out with it), then
			// each life spent plans the full-lives push again.
			UCoreNative.Instance.setPushNotificationToken("device-token");
			LifeManager.Instance.useLife();
			LifeManager.Instance.useLife();
			Assert.True(TestDevice.runFramesUntil(() => server.requests.FindAll(r => r == "/planPush/").Count == 3));

			Assert.Single(server.getPlayer(id).plannedPushes, p => (string)p["pushTypeId"] == "lives");
		}
		finally
		{
			UCoreNative.pushToken = null;
			server.stop();
		}
	}

	[Fact]
	public void PaidPurchaseLeftUncheckedIsCreditedOnceAtTheNextStart()
	{
		Backend.Server server = Backend.Server.start();
		try
		{
			Assert.True(StartTests.runStart().online);
			int coins = Api.Instance.currentPlayer.coins;
			PaymentProvider.testAnswerPaid = true;
			PaymentsManager.PaymentResult paid = null;
			PaymentsManager.Instance.buyProduct(ProductId.getInAppProduct(ProductId.InApp_Coins1), new PaymentParams(RefererCategory.ChooseLevelScene), r => paid = r);
			TestDevice.runFramesUntil(() => paid != null);
			PaymentProvider.testAnswerPaid = false;
			Assert.False(paid.canceled);

			// The game stops before the server's check; a new run on the same device.
			EngineLoop.Reset();
			Assert.True(StartTests.runStart().online);
			Assert.True(TestDevice.runFramesUntil(() => Api.Instance.currentPlayer.pendingPayments.Count == 1));
			Assert.Null(PaymentProvider.Instance.getTransactionId(paid.storeProduct));
			// Delivered as ProcessPendingPaymentsRoute does when the map (not in this build) opens.
			bool? accepted = null;
			ApiPayments.Instance.acceptPaymentId(Api.Instance.currentPlayer.pendingPayments[0], ok => accepted = ok);
			TestDevice.runFramesUntil(() => accepted != null);
			Assert.True(accepted);
			int credited = coins + PricelistManager.Instance.getCoinsQuantityById(ProductId.InApp_Coins1, PricelistManager.Type.Payments);
			Assert.Equal(credited, Api.Instance.currentPlayer.coins);

			EngineLoop.Reset();
			Assert.True(StartTests.runStart().online);
			// Time for a check, had the store handed the purchase again.
			int frame = Time.frameCount + 100;
			TestDevice.runFramesUntil(() => Time.frameCount >= frame);
			Assert.Equal(credited, Api.Instance.currentPlayer.coins);
			Assert.Empty(Api.Instance.currentPlayer.pendingPayments);
			Assert.Equal(new[] { 1 }, Api.Instance.currentPlayer.paymentHistory.ToArray());
		}
		finally
		{
			PaymentProvider.testAnswerPaid = false;
			server.stop();
		}
	}
}
