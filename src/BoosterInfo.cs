/// <summary>
/// The texts of a booster: its name, what it does, how to use it on the board, and the label of a
/// purchase ("+{added_count} Shovel").
/// </summary>
public class BoosterInfo
{
	public Booster booster;
	public string title;
	public string description;
	public string usageDescription;
	public string purchaseLabel;

	/// <summary>
	/// What the purchase window shows after buying count of this booster.
	/// </summary>
	public PaymentConfirmationInfo createConfirmation(int count)
	{
		PaymentConfirmationInfo info = new PaymentConfirmationInfo();
		// The confirmation icons follow the order of the Booster values.
		info.icon = (PaymentConfirmationInfo.Icon)(int)booster;
		info.quantity = count;
		info.successLabel = purchaseLabel;
		info.failLabel = "+0";
		return info;
	}
}
