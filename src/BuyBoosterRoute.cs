/*
 * Runs one booster purchase at a time. startBuyBoosterRoute stores the caller's callback and opens
 * the booster pop-up, and a booster click hands the chosen product to the scene's
 * BuyInnerProductRoute. The route ends with true after a successful purchase, or with false when
 * the pop-up closes.
 */
using UnityEngine;

public class BuyBoosterRoute
{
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
	private Booster _boosterToBuy;
	private Params _params;

	public BuyBoosterRoute(GameScene scene)
	{
		_scene = scene;
	}

	public void startBuyBoosterRoute(Booster booster, Params args, CallbackSuccess callback)
	{
		// A held callback means a route is already running, so the new request is answered false
		// at once and the running route is left as it is.
		if (_last_callback != null)
		{
			callback(false);
			return;
		}

		_last_callback = callback;
		_boosterToBuy = booster;
		_params = args;

		showBoosterPopUp();
	}

	private void showBoosterPopUp()
	{
		BuyBoosterPopUp.createPopUp(_scene, _boosterToBuy,
		delegate(BuyBoosterPopUp popup)
		{
			popup.signalOnClose.AddListener(cancel);
			popup.signalBoosterClick.AddListener(startTransaction);
		});
	}

	private void startTransaction(InnerProduct product)
	{
		BuyInnerProductRoute.Params buyInnerProductRouteParams = new BuyInnerProductRoute.Params(_params.referer, _params.refererId);
		// False lets the inner route show its success or failure pop-up when the product carries
		// confirmation info.
		buyInnerProductRouteParams.immediateTransaction = false;
		_scene.buyInnerProductRoute.startBuyInnerProductRoute(product, buyInnerProductRouteParams, delegate(bool success)
		{
			if (success)
			{
				this.success();
			}
			else
			{
				// A failed purchase reopens the booster pop-up instead of ending the route, so the
				// caller's callback stays pending until a success or a close.
				showBoosterPopUp();
			}
		});
	}

	private void cancel()
	{
		callCallback(false);
	}

	private void success()
	{
		callCallback(true);
	}

	private void callCallback(bool success)
	{
		CallbackSuccess callback = _last_callback;
		// Cleared before invoking, so the callback may start a new route.
		_last_callback = null;
		if (callback != null)
		{
			callback(success);
		}
	}
}
