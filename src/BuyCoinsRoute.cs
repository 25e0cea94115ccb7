/*
 * Runs one coins purchase at a time. It keeps the caller's callback, opens the coins pop-up, and
 * passes either kind of clicked item to the scene's PaymentRoute with the same referer. A
 * successful payment finishes with true and logs the purchase. A failed payment reopens the
 * pop-up, and closing the pop-up logs the close and finishes with false.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class BuyCoinsRoute
{
	private const bool IS_COINS_PACKS_POP_UP = true;

	public class Params
	{
		public readonly RefererCategory referer;
		public readonly string refererId;

		public Params(RefererCategory referer, string refererId = "")
		{
			this.referer = referer;
			this.refererId = refererId;
		}
	}

	private readonly GameScene _scene;
	private CallbackSuccess _last_callback;
	private Params _params;

	public BuyCoinsRoute(GameScene scene)
	{
		_scene = scene;
	}

	public void startBuyCoinsRoute(Params args, CallbackSuccess callback)
	{
		// While a callback is held a route is running, so a second request gets false immediately
		// and does not disturb it.
		if (_last_callback != null)
		{
			callback(false);
			return;
		}

		_last_callback = callback;
		_params = args;

		showChooseCoinsWindow();
	}
	
	private void showChooseCoinsWindow()
	{
		// This is logged every time the window is shown, so a failed payment that reopens the
		// window logs a second open.
		AnalyticsManager.Instance.logOpenCoinsPopup(_params.referer, _params.refererId);
		CoinsPacksPopUp.createPopUp(_scene,
		delegate(CoinsPacksPopUp popup)
		{
			popup.signalOnClose.AddListener(cancel);
			popup.signalCoinsClick.AddListener((purchase) =>
				{
					// Plain coin offers and coin packs take the same path; each builds payment
					// params from the stored referer and the clicked product.
					makePurchase(purchase, popup.popUpVariant);
				});
			popup.signalCoinsPackClick.AddListener((purchase) =>
				{
					makeCoinsPackPurchase(purchase, popup.popUpVariant);
				});
		});
	}

	private void makePurchase(CoinsPurchase coins_info, PaymentsManager.CoinsPopUpVariant popUpVariant)
	{
		PaymentRoute.Params args = new PaymentRoute.Params(_params.referer, _params.refererId);
		args.product = coins_info.product;
		_scene.paymentRoute.startPaymentRoute(args, delegate(bool success)
		                                      {
			if (success)
			{
				this.success();
				// The success log runs after the caller's callback has been called, and it reads
				// the product id from the args captured by this closure.
				AnalyticsManager.Instance.logCoinsPurchaseSuccess(args.product.id, popUpVariant);
			}
			else
			{
				showChooseCoinsWindow();
			}
		});
	}

	private void makeCoinsPackPurchase(CoinsPackPurchase coinsPack, PaymentsManager.CoinsPopUpVariant popUpVariant)
	{
		PaymentRoute.Params args = new PaymentRoute.Params(_params.referer, _params.refererId);
		args.product = coinsPack.product;

		_scene.paymentRoute.startPaymentRoute(
			args,
			delegate(bool success)
			{
				if (success)
				{
					this.success();
					AnalyticsManager.Instance.logCoinsPurchaseSuccess(args.product.id, popUpVariant);
				}
				else
				{
					showChooseCoinsWindow();
				}
			}
		);
	}

	private void cancel()
	{
		AnalyticsManager.Instance.logCloseCoinsPopup(_params.referer, _params.refererId);
		callCallback(false);
	}

	private void success()
	{
		callCallback(true);
	}

	private void callCallback(bool success)
	{
		CallbackSuccess callback = _last_callback;
		// The callback is cleared before it is invoked, so code inside it can start a new coins
		// route without being refused.
		_last_callback = null;
		if (callback != null)
		{
			callback(success);
		}
	}
}
