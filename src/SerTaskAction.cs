using System;

/// <summary>
/// One step of a task's script (an entry of "actions" in tasks.json). Which fields count depends
/// on the type: dialogs use dialogId (and heroId for the small one), walks heroId, isoId and
/// walkTargetAction, state changes the server ids of the task's states, GivePrize the coins.
/// </summary>
public class SerTaskAction : JSONSupport
{
	public TaskActionType type = TaskActionType.None;
	public string heroId;
	public string dialogId;
	public string isoId;
	public string stateId;
	public Hero3D.Action actionId;
	public WalkTargetAction walkTargetAction = WalkTargetAction.Auto;
	/// <summary>
	/// Played with camera moves and transitions; false applies the step at once.
	/// </summary>
	public bool animated = true;
	/// <summary>
	/// A blocked small dialog holds the script until it ends.
	/// </summary>
	public bool blocked;
	public int serverId1;
	public int serverId2;
	public int serverId3;
	/// <summary>
	/// Seconds of a Delay step.
	/// </summary>
	public float time;
	/// <summary>
	/// Seconds of a construction timer (ChangeStateWithTimer).
	/// </summary>
	public int timerTime;
	public int prizeCoins;
	public ChestCoins_Icon chestCoinsIcon = ChestCoins_Icon.Chest;
	public ChestCoins_Text chestCoinsText = ChestCoins_Text.Chest;

	public override void fromJSON(JSONObject obj)
	{
		type = readEnum(obj, "type", TaskActionType.None);
		heroId = obj.getString("hero");
		dialogId = obj.getString("dialog");
		isoId = obj.getString("iso");
		stateId = obj.getString("state");
		actionId = readEnum(obj, "action", default(Hero3D.Action));
		walkTargetAction = readEnum(obj, "walk", WalkTargetAction.Auto);
		animated = !obj.hasKey("animated") || obj.getBool("animated");
		blocked = obj.getBool("blocked");
		serverId1 = obj.getInt("server1");
		serverId2 = obj.getInt("server2");
		serverId3 = obj.getInt("server3");
		time = obj.getFloat("time");
		timerTime = obj.getInt("timer");
		prizeCoins = obj.getInt("coins");
		chestCoinsIcon = readEnum(obj, "chestIcon", ChestCoins_Icon.Chest);
		chestCoinsText = readEnum(obj, "chestText", ChestCoins_Text.Chest);
	}

	/// <summary>
	/// Reads an enum stored by name (or by number); a missing or unknown value gives the default.
	/// </summary>
	public static T readEnum<T>(JSONObject obj, string key, T defaultValue) where T : struct, Enum
	{
		if (!obj.hasKey(key))
			return defaultValue;
		string name = obj.root[key] == null ? null : obj.root[key].ToString();
		T value;
		if (name != null && Enum.TryParse<T>(name, out value))
			return value;
		UnityEngine.Debug.LogWarning("Unknown " + typeof(T).Name + " value=" + name);
		return defaultValue;
	}
}
