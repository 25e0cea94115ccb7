/// <summary>
/// Describes one sale offer: the product it sells, its discount and display data, and timing fields
/// plus delegates for starting it and building its pop-up. getPrice looks up purchaseId through
/// ProductId on each call.
/// </summary>
public class SaleInfo
{
	public string id;
	public Mode mode;
	public string purchaseId;
	public string title;
	public int discount;

	public string oldPriceId;
	public string saleButtonPrefabId;

	public CreatePopUpDelegate createPopUp;
	public long lastSameSaleInterval;
	public BooleanResultDelegate startCondition;

	public long duration;
	public long fixedEndTime = -1;
	public long popUpInterval = 3 * 60 * 60 * 1000; //3 hours in milliseconds

	public enum Mode
	{
		Coins,
		Coins3Boosters
	}
	
	public InAppProduct getProduct()
	{
		return ProductId.getInAppProduct(purchaseId);
	}
	
	public InAppPrice getPrice()
	{
		InAppProduct product = getProduct();
		return product.price;
	}
}
