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

	static readonly Dictionary<int, LayerInfo> registered = new Dictionary<int, LayerInfo>();

	public static void register(LayerInfo info)
	{
		lock (registered)
		{
			if (info.layerId == 0)
			{
				info.layerId = registered.Count + 1;
			}
			registered[info.layerId] = info;
		}
	}

	public static LayerInfo getById(int layerId)
	{
		LayerInfo info;
		lock (registered)
		{
			registered.TryGetValue(layerId, out info);
		}
		return info;
	}
}
