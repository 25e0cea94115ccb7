/// <summary>
/// A real-money payment the server has confirmed but not yet delivered to the player, kept in
/// Player.pendingPayments until ApiPayments.acceptPaymentId takes it. Stored as
/// {"paymentId": "...", "productId": "coins_55"}.
/// </summary>
public class PendingPayment : JSONSupport
{
	public string paymentId;
	/// <summary>
	/// The store product id (ProductId's ids), used to find the confirmation shown to the player.
	/// </summary>
	public string productId;

	public override JSONObject toJSON()
	{
		JSONObject obj = new JSONObject();
		obj.set("paymentId", paymentId);
		obj.set("productId", productId);
		return obj;
	}

	public override void fromJSON(JSONObject obj)
	{
		paymentId = obj.getString("paymentId");
		productId = obj.getString("productId");
	}
}
