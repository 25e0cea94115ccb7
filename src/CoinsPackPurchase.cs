/// <summary>
/// Holds a coin pack offered for sale. Each read of confirmationInfo builds a new coins
/// confirmation whose quantity comes from the purchase's gift.
/// </summary>
public class CoinsPackPurchase
{
    public Purchase purchase;
    public string name;
    public string iconId;
    public InAppProduct product;

    public PaymentConfirmationInfo confirmationInfo
    {
        get
        {
            PaymentConfirmationInfo confirmationInfo = new PaymentConfirmationInfo();

            confirmationInfo.icon = PaymentConfirmationInfo.Icon.Coins;
            // If either the purchase or its gift is null, the quantity is 0 instead of a null
            // dereference.
            if (purchase != null && purchase.gift != null)
            {
                confirmationInfo.quantity = purchase.gift.coins;
            }
            else
            {
                confirmationInfo.quantity = 0;
            }

            confirmationInfo.failLabel = "+0";
            confirmationInfo.successLabel = "+{added_count} coins";

            return confirmationInfo;
        }
    }
}
