/// <summary>
/// The piggy bank event starts: the bank is empty, and its start time (server clock) is set.
/// </summary>
public class PiggyStartEventAction : PendingAction
{
	public long piggyStart;

	public PiggyStartEventAction() : base(PendingAction.Type.PiggyStartEvent)
	{
	}

	protected override JSONObject getActionParams()
	{
		JSONObject obj = new JSONObject();
		obj.set("piggyStart", piggyStart);
		return obj;
	}

	protected override void readActionParams(JSONObject obj)
	{
		piggyStart = obj.getLong("piggyStart");
	}

	public override void updatePlayer(Player player)
	{
		player.piggyStart = piggyStart;
		player.piggyCoins = 0;
		player.piggyFinished = false;
	}

	public static ActionCreator getCreator()
	{
		return delegate { return new PiggyStartEventAction(); };
	}
}
