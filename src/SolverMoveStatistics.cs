using System.Collections.Generic;

/// <summary>
/// What one move would do, found by trying it on a copy of the board: the aim items it collects
/// and the aims it finishes, the special pieces it creates, the layers it adds and removes, and
/// (for features that have them) fall penalties and timers. GenericSolverFunction rates it.
/// </summary>
public class SolverMoveStatistics
{
	public class AimStat
	{
		public AimPart aim;
		public int collectedByMove;
	}

	public class LayerStat
	{
		public LayerInfo layerInfo;
		public int added;
		public int removed;
	}

	public class MoveDownPenalty
	{
		public float HEIGHT_PENALTY;
		public float BLOCKED_PENALTY;
		public float NOT_MOVED_PENALTY;
	}

	public class MoveDownStat
	{
		public MoveDownPenalty info;
		public float averageHeight;
		public float averageBlocked;
		public float averageNotMovable;
	}

	public readonly List<AimStat> aimStats = new List<AimStat>();
	public readonly List<AimPart> finishedOrders = new List<AimPart>();
	public LevelTasks tasks = new LevelTasks();
	public bool forceLose;

	/// <summary>
	/// Fruit type to number created.
	/// </summary>
	public readonly Dictionary<int, int> fruitCreated = new Dictionary<int, int>();

	/// <summary>
	/// Layer id to what the move did to that layer.
	/// </summary>
	public readonly Dictionary<int, LayerStat> layersStats = new Dictionary<int, LayerStat>();
	public readonly Dictionary<int, MoveDownStat> moveDownStats = new Dictionary<int, MoveDownStat>();
	public readonly List<int> timersRemaining = new List<int>();

	public void addFruitCreated(int type)
	{
		int count;
		fruitCreated.TryGetValue(type, out count);
		fruitCreated[type] = count + 1;
	}

	public void addLayerChange(LayerInfo info, int delta)
	{
		LayerStat stat;
		if (!layersStats.TryGetValue(info.layerId, out stat))
		{
			stat = new LayerStat();
			stat.layerInfo = info;
			layersStats[info.layerId] = stat;
		}
		if (delta > 0)
			stat.added += delta;
		else
			stat.removed -= delta;
	}
}
