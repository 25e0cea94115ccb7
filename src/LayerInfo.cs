using System.Collections.Generic;

/// <summary>
/// What a layer does on a cell. A top layer sits over the fruit and is hit before it; a bottom
/// layer lies under the fruit and is hit when the fruit above it goes. blockMovement keeps the
/// fruit of the cell in place (and stops fruits falling through it), blockDetonation shields it.
/// Every registered layer gets its id here, so a cell can look its layers up by id.
/// </summary>
public class LayerInfo
{
	public int layerId;
	public string name;
	public bool isTopLayer;
	public bool isBottomLayer;
	public bool allowFruitBelow = true;
	public bool allowNeigboorDetonation;
	public bool blockMovement;
	public bool blockDetonation;

	/// <summary>
	/// Weights the solver gives to one layer added or removed by a move (GenericSolverFunction).
	/// </summary>
	public float solverScoreCreate;
	public float solverScoreRemove = 1f;

	/// <summary>
	/// A top layer that holds its cell's fruit in place: over a fruit (allowFruitBelow) or filling
	/// the cell; allowNeigboorDetonation lets matches and blasts beside it hit it.
	/// </summary>
	public static LayerInfo top(bool allowFruitBelow, bool allowNeigboorDetonation)
	{
		return new LayerInfo() { isTopLayer = true, allowFruitBelow = allowFruitBelow, blockMovement = true, allowNeigboorDetonation = allowNeigboorDetonation };
	}

	/// <summary>
	/// A bottom layer, under the fruit.
	/// </summary>
	public static LayerInfo bottom()
	{
		return new LayerInfo() { isBottomLayer = true };
	}

	static readonly Dictionary<int, LayerInfo> registered = new Dictionary<int, LayerInfo>();

	public static void register(LayerInfo info)
	{
		if (info.layerId == 0)
			info.layerId = registered.Count + 1;
		registered[info.layerId] = info;
	}

	public static LayerInfo getById(int layerId)
	{
		LayerInfo info;
		registered.TryGetValue(layerId, out info);
		return info;
	}
}
