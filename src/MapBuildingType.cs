/// <summary>
/// Kind of building a map object carries; WorldRenderer attaches the matching BuildingBase.
/// </summary>
public enum MapBuildingType
{
	None = 0,
	GrowUpEventNest
}
