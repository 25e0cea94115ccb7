namespace Sources.Economics.PiggyEvent.Routes
{
	/// <summary>
	/// Launch step of the map: starts a piggy bank event when one is due and shows the pop-up that
	/// presents it. The pop-up's purchase button buys the bank through the payment route.
	/// </summary>
	public static class PiggyEventRoute
	{
		public static void miniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback)
		{
			PiggyEventManager manager = PiggyEventManager.Instance;
			if (!manager.canStartPiggyEvent())
			{
				callback();
				return;
			}

			manager.startPiggyEvent();
			openPiggyPopUp(scene, callback);
		}

		/// <summary>
		/// Shows the piggy bank pop-up; the callback comes when it is closed or the purchase is over.
		/// </summary>
		public static void openPiggyPopUp(GameScene scene, CallbackVoid callback)
		{
			bool purchase_started = false;
			PiggyEventPopUp.createPopUp(scene, delegate (PiggyEventPopUp popup)
			{
				popup.signalPurchasePiggyBankClick.AddListener(delegate
				{
					purchase_started = true;
					buyPiggyBank(scene, callback);
				});
				popup.signalOnClose.AddListener(delegate
				{
					if (!purchase_started)
						callback();
				});
			});
		}

		/// <summary>
		/// Buys the bank with real money; once paid, its coins are the pending reward.
		/// </summary>
		public static void buyPiggyBank(GameScene scene, CallbackVoid callback)
		{
			InAppProduct product = ProductId.getInAppProduct(ProductId.InApp_PiggyBank);
			if (product == null || scene.paymentRoute == null)
			{
				callback();
				return;
			}

			PaymentRoute.Params args = new PaymentRoute.Params(RefererCategory.ChooseLevelScene, ProductId.InApp_PiggyBank);
			args.product = product;
			scene.paymentRoute.startPaymentRoute(args, delegate (bool success)
			{
				if (success)
					PiggyEventManager.Instance.onPiggyBankPurchased();
				callback();
			});
		}
	}
}
