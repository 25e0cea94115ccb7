// Stand-in for the billing service's product, price and store-product types: a product id, its category and its price.
using System;
using System.Globalization;

public interface INativeProduct
{
}

public class InAppProduct
{
	public string id;
	public PaymentCategory category;
	public InAppPrice price;
	public INativeProduct nativeProduct;

	public static InAppProduct create<T>(T category, decimal amount, string currency) where T : struct, Enum
	{
		var currencyJson = new JSONObject();
		currencyJson.set("code", currency);
		return new InAppProduct
		{
			category = (PaymentCategory)Convert.ToInt32(category),
			price = new InAppPrice(amount, currencyJson),
		};
	}
}

public class InAppPrice
{
	public decimal amount;
	public JSONObject currency;

	public InAppPrice(decimal amount, JSONObject currency)
	{
		this.amount = amount;
		this.currency = currency;
	}

	public override string ToString()
	{
		string code = currency != null ? currency.getString("code") : null;
		string text = amount.ToString("0.00", CultureInfo.InvariantCulture);
		// Any version string is accepted here, while the DragonBones runtime's parser returns null
		// when the data version is not one it supports.
		return string.IsNullOrEmpty(code) ? text : text + " " + code;
	}
}
