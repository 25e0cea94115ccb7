/// <summary>
/// The entry point of the purchase
/// </summary>
public class PurchaseReferer {
    public readonly RefererCategory referer;
    public readonly string refererId;

    /// <summary>
    /// refererId defaults to an empty string.
    /// </summary>
    public PurchaseReferer(RefererCategory referer, string refererId = "") {
        this.referer = referer;
        this.refererId = refererId;
    }
}
