/// <summary>
/// A building standing on a map object ("building" of an object in world.json): its kind and its
/// id among the buildings of that kind.
/// </summary>
public class SerBuilding : JSONSupport
{
	public int id;
	public MapBuildingType type = MapBuildingType.None;

	public override void fromJSON(JSONObject obj)
	{
		id = obj.getInt("id");
		type = SerTaskAction.readEnum(obj, "type", MapBuildingType.None);
	}
}
