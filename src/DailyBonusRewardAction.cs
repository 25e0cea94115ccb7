/// <summary>
/// Grants the daily bonus gift. timeDiff, transactionTime and the gift are serialized, and applying
/// the action adds the gift at transactionTime and clears the player's isDailyBonus flag.
/// </summary>
public class DailyBonusRewardAction : PendingAction
{
    public long timeDiff;
    public long transactionTime;
    public BonusGift gift;

    public DailyBonusRewardAction() : base(PendingAction.Type.DailyBonusReward)
    {
    }

    protected override JSONObject getActionParams()
    {
        var jsonObject = new JSONObject();
        jsonObject.set("timeDiff", timeDiff);
        jsonObject.set("transactionTime", transactionTime);
        // gift must be set before serializing, since toJSON is called on it directly.
        jsonObject.set("gift", gift.toJSON());
        return jsonObject;
    }

    protected override void readActionParams(JSONObject obj)
    {
        gift = JSONObject.read<BonusGift>(obj.getObject("gift"));
        timeDiff = obj.getLong("timeDiff");
        transactionTime = obj.getLong("transactionTime");
    }

    public override void updatePlayer(Player player)
    {
        PendingActionsUtils.addGift(player, gift, transactionTime);
        player.isDailyBonus = false;
    }

    public static ActionCreator getCreator()
    {
        return delegate { return new DailyBonusRewardAction(); };
    }
}
