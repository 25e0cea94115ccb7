/// <summary>
/// Hands out a grow-up event gift. transactionTime, the gift and giftLevel are serialized, and
/// applying adds the gift and sets the player's gift level relative to the event level.
/// </summary>
public class GrowUpEventGiftAction : PendingAction
{
    public long transactionTime;
    public BonusGift gift;
    public int giftLevel = -1;

    public GrowUpEventGiftAction()
        : base(PendingAction.Type.GrowUpEventGift)
    {
    }

    protected override JSONObject getActionParams()
    {
        var obj = new JSONObject();
        obj.set("transactionTime", transactionTime);
        obj.set("gift", gift.toJSON());
        obj.set("giftLevel", giftLevel);
        return obj;
    }

    protected override void readActionParams(JSONObject obj)
    {
        gift = JSONObject.read<BonusGift>(obj.getObject("gift"));
        transactionTime = obj.getLong("transactionTime");
        giftLevel = obj.getInt("giftLevel");
    }

    public override void updatePlayer(Player player)
    {
        PendingActionsUtils.addGift(player, gift, transactionTime);
        // Offset from the current event level, e.g. level 3 and giftLevel 2 give 5; giftLevel
        // stays -1 unless set or read.
        player.growUpEventGiftLevel = player.growUpEventLevel + giftLevel;
    }

    public static ActionCreator getCreator()
    {
        return delegate { return new GrowUpEventGiftAction(); };
    }
}
