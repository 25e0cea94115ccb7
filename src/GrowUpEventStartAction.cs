/// <summary>
/// Starts a grow-up event by serializing its level and start time and, on applying, copying both
/// onto the player and resetting the gift level to 0.
/// </summary>
public class GrowUpEventStartAction : PendingAction
{
    public int growUpEventLevel;
    public long growUpEventTime;

    public GrowUpEventStartAction()
        : base(PendingAction.Type.GrowUpEventStart)
    {
    }

    protected override JSONObject getActionParams()
    {
        var obj = new JSONObject();
        obj.set("growUpEventLevel", growUpEventLevel);
        obj.set("growUpEventTime", growUpEventTime);
        return obj;
    }

    protected override void readActionParams(JSONObject obj)
    {
        growUpEventLevel = obj.getInt("growUpEventLevel");
        growUpEventTime = obj.getLong("growUpEventTime");
    }

    public override void updatePlayer(Player player)
    {
        player.growUpEventLevel = growUpEventLevel;
        player.growUpEventStart = growUpEventTime;
        // Resetting here discards any gift level left from a previous event.
        player.growUpEventGiftLevel = 0;
    }

    public static ActionCreator getCreator()
    {
        return delegate { return new GrowUpEventStartAction(); };
    }
}
