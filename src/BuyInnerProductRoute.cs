/*
 * Spends in-game coins on an inner product. If the balance covers the price it pays and logs at
 * once; otherwise it runs the scene's BuyCoinsRoute and tries again after a successful coins
 * purchase. Unless the transaction is immediate or the product has no confirmation info, the
 * result is shown in a pop-up whose close or continue button finishes the route. Only one route
 * runs at a time, and the held callback marks it busy.
 */
using UnityEngine;
using UnityEngine.Events;

public class BuyInnerProductRoute
{
	public class Params
	{
		public readonly RefererCategory referer;
		public readonly string refererId;

		// без попапов. атрибуты и коины тратятся по факту.
		public bool immediateTransaction;

		public Params(RefererCategory referer, string refererId = "")
		{
			this.referer = referer;
			this.refererId = refererId;
		}
	}

	private readonly GameScene _scene;
	private CallbackSuccess _last_callback;
	private InnerProduct _product;
	private Params _params;

	public BuyInnerProductRoute(GameScene scene)
	{
		_scene = scene;
	}

	public void startBuyInnerProductRoute(InnerProduct product, Params args, CallbackSuccess callback)
	{
		if (_last_callback != null)
		{
			callback(false);
			return;
		}

		_last_callback = callback;
		_product = product;
		_params = args;

		startTransaction();
	}

	/// <summary>
	/// Builds the referer id for the coins route from the product and the caller's id. For serverId
	/// "p" it gives "inner:p" when the id is empty, and "inner:p::shop" when the id is "shop".
	/// </summary>
	private string getNewRefererId()
	{
		string which = _params.refererId ;
		if (string.IsNullOrEmpty(which))
		{
			return "inner:" + _product.serverId;
		}
		else
		{
			return "inner:" + _product.serverId + "::" + which;
		}
	}

	private void startTransaction()
	{
		if (CoinsManager.Instance.isEnoughCoinsForProduct(_product))
		{
			ApiPayments.Instance.performInnerPayment(_product);
			onTransactionSuccess();
		}
		else
		{
			BuyCoinsRoute.Params buyCoinsParams = new BuyCoinsRoute.Params(_params.referer, getNewRefererId());
			_scene.buyCoinsRoute.startBuyCoinsRoute(buyCoinsParams, delegate(bool success)
			{
				if (success)
				{
					// After coins are bought the balance is checked again, so a purchase that
					// still leaves too few coins goes back into the coins route.
					startTransaction();
				}
				else
				{
					onTransactionFailed();
				}
			});
		}
	}

	private void onTransactionSuccess()
	{
		AnalyticsManager.Instance.logInnerMoneyPayment(_product.serverId, 1, _product.coinsPrice, "coins", _product.category, _params.referer, _params.refererId);
		
		// This is the same condition onTransactionFailed uses: confirmation pop-ups appear only
		// for non-immediate transactions of products that have confirmation info.
		if (_params.immediateTransaction || _product.confirmationInfo == null)
		{
			success();
		}
		else
		{
			showSuccessTransactionPopUp();
		}
	}

	private void onTransactionFailed()
	{
		if (_params.immediateTransaction || _product.confirmationInfo == null)
		{
			cancel();
		}
		else
		{
			showFailedTransactionPopUp();
		}
	}

	private void showConfirmPopUp(PurchasePopUp.Status status, UnityAction callback)
	{
		PurchasePopUp.Params purchasePopUpParams = new PurchasePopUp.Params();
		purchasePopUpParams.info = _product.confirmationInfo;
		purchasePopUpParams.status = status;
		PurchasePopUp.createPopUp(_scene, purchasePopUpParams, delegate(PurchasePopUp popup)
		{
			// Closing the pop-up and pressing continue both lead to the same outcome, so the route
			// finishes exactly as the status says.
			popup.signalOnClose.AddListener(callback);
			popup.signalContinueClick.AddListener(callback);
		});
	}

	private void showSuccessTransactionPopUp()
	{
		showConfirmPopUp(PurchasePopUp.Status.Success, success);
	}

	private void showFailedTransactionPopUp()
	{
		showConfirmPopUp(PurchasePopUp.Status.Fail, cancel);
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
		if (_last_callback != null)
		{
			_last_callback(success);
		}
		// The product and params are cleared only after the callback returns, so nothing may read
		// them once the route has finished.
		_last_callback = null;
		_product = null;
		_params = null;
	}
}
