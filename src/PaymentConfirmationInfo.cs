/// <summary>
/// Payment confirmation information. 
/// </summary>
public class PaymentConfirmationInfo {
    public enum Icon {
        Booster_Bomb,
        Booster_Stripes,
        Booster_Shuffle,
        Booster_Swipe,
        Booster_Start_Moves5,
        Booster_Start_BombStripe,
        Booster_Start_Super,
        Coins,
    }

    public enum ConfirmationType {
        NoConfirm,
        Confirm
    }

    public int quantity;
    /// <summary>
    /// Defaults to asking for confirmation and showing the coin icon. Both labels default to empty
    /// strings rather than null, and quantity stays 0 until set.
    /// </summary>
    public ConfirmationType confirmationType = ConfirmationType.Confirm;
    public Icon icon = Icon.Coins;
    public string successLabel = string.Empty;
    public string failLabel = string.Empty;
}
