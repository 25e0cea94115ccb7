using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Server side of purchases. A real-money purchase gets a payment id from the server before the
/// store is asked; after the store, the server is asked how the payment stands, and a finished
/// payment appears in Player.pendingPayments until acceptPaymentId delivers it. A purchase for
/// coins is a pending action.
/// </summary>
public class ApiPayments
{
	public enum TransactionStatus
	{
		/// <summary>The server knows nothing about the payment yet; ask again later.</summary>
		NoInfo,
		/// <summary>The store is still working on it.</summary>
		Processing,
		Failed,
		/// <summary>The payment was delivered before.</summary>
		AlreadyPurchased,
		/// <summary>Paid; the player's pending payments now hold it.</summary>
		Finished,
	}

	/// <summary>
	/// The server's id of a payment (7 digits), sent to the store with the purchase.
	/// </summary>
	public class PaymentId
	{
		public string longId;
	}

	private const string GET_ID_URL = "/payments/get-id/";
	private const string STATUS_URL = "/payments/status/";
	private const string ACCEPT_URL = "/payments/accept/";

	/// <summary>
	/// Product ids of the payment ids handed out since the last login, sent with the status checks.
	/// </summary>
	private readonly Dictionary<string, string> _products_by_payment = new Dictionary<string, string>();

	/// <summary>
	/// Runs on every login: payment ids handed out for the previous player no longer count.
	/// </summary>
	public void init()
	{
		_products_by_payment.Clear();
	}

	public void getPaymentId(InAppProduct product, Action<bool, PaymentId> callback)
	{
		if (!ApiOnline.isOnline)
		{
			callback(false, null);
			return;
		}

		JSONObject data = new JSONObject();
		data.set("productId", product.id);
		if (product.price != null)
			data.set("price", (float)product.price.amount);

		Api.Instance.apiAuthRequest(GET_ID_URL, data, delegate(bool success, JSONType result)
		{
			JSONObject obj = result.toObject();
			string id = obj != null ? obj.getString("paymentId") : null;
			if (!success || string.IsNullOrEmpty(id))
			{
				callback(false, null);
				return;
			}
			_products_by_payment[id] = product.id;
			callback(true, new PaymentId { longId = id });
		});
	}

	/// <summary>
	/// Asks how the payment of a store purchase stands: by its payment id, or, for a purchase the store
	/// restored (it has none), by its transaction and product. An answer the client does not know reads
	/// as NoInfo, so the caller asks again.
	/// </summary>
	public void isTransactionFinished(PaymentsManager.PaymentResult payment, Action<bool, TransactionStatus> callback)
	{
		if (!ApiOnline.isOnline || payment == null || (string.IsNullOrEmpty(payment.paymentId) && string.IsNullOrEmpty(payment.transactionId)))
		{
			callback(false, TransactionStatus.NoInfo);
			return;
		}

		JSONObject data = new JSONObject();
		data.set("paymentId", payment.paymentId);
		if (payment.transactionId != null)
			data.set("transactionId", payment.transactionId);
		string product_id = payment.product != null ? payment.product.id : null;
		if (product_id == null)
			_products_by_payment.TryGetValue(payment.paymentId, out product_id);
		if (product_id != null)
			data.set("productId", product_id);
		if (payment.product != null && payment.product.price != null)
			data.set("price", (float)payment.product.price.amount);

		Api.Instance.apiAuthRequest(STATUS_URL, data, delegate(bool success, JSONType result)
		{
			TransactionStatus status = TransactionStatus.NoInfo;
			JSONObject obj = result.toObject();
			string text = obj != null ? obj.getString("status") : null;
			if (text == null || !Enum.TryParse(text, out status) || !Enum.IsDefined(typeof(TransactionStatus), status))
				status = TransactionStatus.NoInfo;
			if (success && (status == TransactionStatus.Finished || status == TransactionStatus.AlreadyPurchased))
				onPaid(payment, status == TransactionStatus.Finished);
			callback(success, status);
		});
	}

	/// <summary>
	/// The server holds the payment: a new one is logged (before its acceptance puts it in the
	/// player's payment history), the store purchase is consumed and a sale of the product ends.
	/// </summary>
	private static void onPaid(PaymentsManager.PaymentResult payment, bool isNew)
	{
		if (isNew && payment.product != null)
			AnalyticsManager.Instance.logRealMoneyPayment(payment.transactionId, payment.product.id, payment.product.price, payment.category,
				payment.storeProduct, payment.paymentParams.referer, payment.paymentParams.refererId);
		PaymentsManager.Instance.confirmProduct(payment);
	}

	/// <summary>
	/// Tells the server the payment was delivered; its answer carries the player with the payment
	/// credited and gone from the pending list.
	/// </summary>
	public void acceptPaymentId(PendingPayment payment, Action<bool> callback)
	{
		if (!ApiOnline.isOnline)
		{
			callback(false);
			return;
		}

		JSONObject data = new JSONObject();
		data.set("paymentId", payment.paymentId);
		Api.Instance.apiAuthRequest(ACCEPT_URL, data, delegate(bool success, JSONType result)
		{
			if (success)
				_products_by_payment.Remove(payment.paymentId);
			else
				Debug.LogWarning("[ApiPayments] Payment not accepted id=" + payment.paymentId);
			callback(success);
		});
	}

	/// <summary>
	/// A purchase for coins: applied to the player at once and sent with the queued actions.
	/// </summary>
	public void performInnerPayment(InnerProduct product)
	{
		BuyInnerProductAction action = new BuyInnerProductAction();
		action.product = product;
		ApiPendingActions.Instance.addAction(action);
	}

	#region Singleton

	private static ApiPayments _instance = null;

	public static ApiPayments Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ApiPayments();
			}
			return _instance;
		}
	}

	#endregion
}
