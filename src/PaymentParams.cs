/// <summary>
/// An immutable pair recording where a payment request came from; refererId defaults to empty.
/// </summary>
public class PaymentParams
{
    public readonly RefererCategory referer;
    public readonly string refererId;

    public PaymentParams(RefererCategory referer, string refererId = "")
    {
        this.referer = referer;
        this.refererId = refererId;
    }
}
