// Stand-in for the store billing service (Google Play / App Store in-app purchases): keeps the registered products; every purchase ends as not made unless a test sets testAnswerPaid. A paid purchase not yet confirmed is kept on the device (under persistentDataPath), so the store hands it to the pending callback at a later start on the same device.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PaymentProvider
{
	public class Params
	{
		public string googlePlayPublicKey;
		public string storePrefix;
	}

	public class TransactionCallbacks
	{
		public Action onBeforeStoreTransactionStarted;
		public Action onAfterStoreTransactionFinished;
	}

	public class TransactionResult
	{
		public bool success;
		public bool canBeTroubleshooted;
		public INativeProduct storeProduct;
		public string transactionId;
	}

	// The store's own record of a product; it carries the transaction id of the purchase not yet confirmed, kept in a file of the device.
	public class StoreProduct : INativeProduct
	{
		public string productId;

		public string transactionId
		{
			get { return File.Exists(path) ? File.ReadAllText(path) : null; }
			set { if (value == null) File.Delete(path); else File.WriteAllText(path, value); }
		}

		string path => Path.Combine(Application.persistentDataPath, "store-" + productId + ".txt");
	}

	// Test-only switch: nothing in the game or the host sets it; a test may, to have purchases answer paid.
	public static bool testAnswerPaid = false;

	static PaymentProvider instance;
	public static PaymentProvider Instance => instance ??= new PaymentProvider();

	readonly Dictionary<string, InAppProduct> products = new Dictionary<string, InAppProduct>();
	Action<InAppProduct> pendingCallback;
	int lastTransaction;

	public bool isSupported { get; private set; }

	public void configure(Params p)
	{
	}

	public void addProduct(string id, InAppProduct product)
	{
		product.id = id;
		products[id] = product;
	}

	public void init()
	{
		init(null);
	}

	// Loads the registered products into the store and hands any purchase paid but not confirmed to the pending callback.
	public void init(Action<bool> callback)
	{
		foreach (var product in products.Values)
		{
			if (product.nativeProduct == null)
				product.nativeProduct = new StoreProduct { productId = product.id };
		}
		isSupported = true;
		Debug.Log("[PaymentProvider] store ready with " + products.Count + " products");
		callback?.Invoke(true);
		deliverPending();
	}

	public InAppProduct getProduct(string id)
	{
		return id != null && products.TryGetValue(id, out var product) ? product : null;
	}

	public void buyProduct(InAppProduct product, string paymentId, Action<TransactionResult> callback, TransactionCallbacks callbacks)
	{
		var result = new TransactionResult();
		if (!isSupported || product == null || product.nativeProduct == null)
		{
			// The store is not loaded: the purchase cannot start, and reloading the store may help.
			result.canBeTroubleshooted = true;
			callback(result);
			return;
		}

		callbacks?.onBeforeStoreTransactionStarted?.Invoke();
		var storeProduct = (StoreProduct)product.nativeProduct;
		if (testAnswerPaid)
		{
			lastTransaction++;
			storeProduct.transactionId = "T" + paymentId + "-" + lastTransaction;
			result.success = true;
			result.storeProduct = storeProduct;
			result.transactionId = storeProduct.transactionId;
			Debug.Log("[PaymentProvider] " + product.id + " paid, transaction " + result.transactionId);
		}
		else
		{
			Debug.Log("[PaymentProvider] " + product.id + " not bought: the purchase was cancelled");
		}
		callbacks?.onAfterStoreTransactionFinished?.Invoke();
		callback(result);
	}

	// Consumes the purchase: the store forgets its transaction.
	public void confirmPayment(INativeProduct nativeProduct)
	{
		if (nativeProduct is StoreProduct storeProduct)
			storeProduct.transactionId = null;
	}

	public string getTransactionId(INativeProduct nativeProduct)
	{
		return (nativeProduct as StoreProduct)?.transactionId;
	}

	public void setPendingCallback(Action<InAppProduct> callback)
	{
		pendingCallback = callback;
		if (isSupported)
			deliverPending();
	}

	void deliverPending()
	{
		if (pendingCallback == null)
			return;
		foreach (var product in new List<InAppProduct>(products.Values))
		{
			if ((product.nativeProduct as StoreProduct)?.transactionId != null)
				pendingCallback(product);
		}
	}
}
