/// <summary>
/// One row of the booster shop: the product, how many boosters it gives, and its saving against
/// buying them one by one, in percent.
/// </summary>
public class BoosterPurchase
{
	public BoosterInfo boosterInfo;
	public InnerProduct product;
	public int boosterQuantity;
	public int discount;
	public bool isPopular;
}
