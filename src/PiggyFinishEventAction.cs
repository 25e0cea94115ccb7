/// <summary>
/// The piggy bank event of piggyStart ends. When the bank was bought (broken), its coins go to the
/// player and piggyPass counts one more bank; otherwise its coins are lost. Replaying it changes
/// nothing once that event is finished.
/// </summary>
public class PiggyFinishEventAction : PendingAction
{
	public long piggyStart;
	public bool broken;

	public PiggyFinishEventAction() : base(PendingAction.Type.PiggyFinishEvent)
	{
	}

	protected override JSONObject getActionParams()
	{
		JSONObject obj = new JSONObject();
		obj.set("piggyStart", piggyStart);
		obj.set("broken", broken);
		return obj;
	}

	protected override void readActionParams(JSONObject obj)
	{
		piggyStart = obj.getLong("piggyStart");
		broken = obj.getBool("broken");
	}

	public override void updatePlayer(Player player)
	{
		if (player.piggyFinished || player.piggyStart != piggyStart)
			return;
		if (broken)
		{
			PendingActionsUtils.addCoins(player, player.piggyCoins);
			player.piggyPass++;
		}
		player.piggyCoins = 0;
		player.piggyFinished = true;
	}

	public override bool shouldBeRepeated()
	{
		return true;
	}

	public static ActionCreator getCreator()
	{
		return delegate { return new PiggyFinishEventAction(); };
	}
}
