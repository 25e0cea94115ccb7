/// <summary>
/// One aim of a level: collect count items of a task type (of one colour, or of any colour when
/// color is Fruit.NoColor). remaining counts down while the level is played.
/// </summary>
public class AimPart : JSONSupport
{
	public AimInfo aimInfo;
	public int color = Fruit.NoColor;
	public int count;
	public int remaining;

	public AimPart clone()
	{
		return (AimPart)MemberwiseClone();
	}

	/// <summary>
	/// {"type": "Fruits", "color": 2, "count": 20}; an unknown type is logged and gives no aimInfo.
	/// </summary>
	public override void fromJSON(JSONObject obj)
	{
		string type = obj.getString("type");
		aimInfo = FeatureManager.Instance.getTaskTypeByName(type);
		if (aimInfo == null)
			UnityEngine.Debug.LogError("Unknown aim type: " + type);
		// No colour, or 0 (no playable colour), means any colour.
		color = obj.getInt("color") > 0 ? obj.getInt("color") : Fruit.NoColor;
		count = obj.getInt("count");
		remaining = count;
	}

	public override JSONObject toJSON()
	{
		JSONObject obj = new JSONObject();
		if (aimInfo != null)
			obj.set("type", aimInfo.name);
		if (color != Fruit.NoColor)
			obj.set("color", color);
		obj.set("count", count);
		return obj;
	}
}
