/// <summary>
/// Holds a SaleInfo paired with an endTime stored as a long.
/// </summary>
public class Sale {
    public SaleInfo info;
    public long endTime;
}
