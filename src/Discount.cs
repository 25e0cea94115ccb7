/// <summary>
/// A price cut offered on a product, and its kind.
/// </summary>
public class Discount
{
	public AdditionalMovesDiscount type;
	public InnerProduct product;

	public Discount(AdditionalMovesDiscount type, InnerProduct product)
	{
		this.type = type;
		this.product = product;
	}
}
