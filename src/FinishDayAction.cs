/// <summary>
/// Marks a day as finished. dayId (JSON key "day", the same key Player uses for finishedDay) and a
/// gift are serialized, and applying adds the gift and stores dayId in finishedDay.
/// </summary>
public class FinishDayAction : PendingAction
{
    public BonusGift gift;
    public int dayId;

    public FinishDayAction()
        : base(PendingAction.Type.FinishDay)
    {
    }

    protected override JSONObject getActionParams()
    {
        var obj = new JSONObject();
        obj.set("day", dayId);
        obj.set("gift", gift.toJSON());
        return obj;
    }

    protected override void readActionParams(JSONObject obj)
    {
        gift = JSONObject.read<BonusGift>(obj.getObject("gift"));
        dayId = obj.getInt("day");
    }

    public override void updatePlayer(Player player)
    {
        // The gift is stamped with the time of applying, not a stored time, so each replay of the
        // action uses a later timestamp.
        PendingActionsUtils.addGift(player, gift, TimeUtilsMS.Now);
        player.finishedDay = dayId;
    }

    public override bool shouldBeRepeated()
    {
        return true;
    }

    public static ActionCreator getCreator()
    {
        return delegate { return new FinishDayAction(); };
    }
}
