/// <summary>
/// Describes one coin offer for sale, with display hints such as icon size, offer badge and
/// discount. Each read of confirmationInfo builds a new coins confirmation.
/// </summary>
public class CoinsPurchase
{
    public InAppProduct product;
    public int coinsQuantity = 1000;
    public Image purchaseIcon = Image.CoinsSmall;
    public Offer offer;
    public int discount;
    public bool specialLabel;
    public int ulives;

    public PaymentConfirmationInfo confirmationInfo
    {
        get
        {
            PaymentConfirmationInfo confirmationInfo = new PaymentConfirmationInfo();

            confirmationInfo.icon = PaymentConfirmationInfo.Icon.Coins;
            // Unlike the pack class, the quantity comes directly from coinsQuantity, which
            // defaults to 1000 when it is never set.
            confirmationInfo.quantity = this.coinsQuantity;
            confirmationInfo.failLabel = "+0";
            confirmationInfo.successLabel = "+{added_count} coins";

            return confirmationInfo;
        }
    }

    public enum Image
    {
        CoinsExtraSmall,
        CoinsSmall,
        CoinsMedium,
        CoinsLarge,
        CoinsExtraLarge
    }

    public enum Offer
    {
        None,
        BestOffer,
        MostPopular
    }
}
