using System.Collections.Generic;
using Boards;

/// <summary>
/// One board cell: the fruit on it (or null) and its layers, layer id to number of layers (and
/// layer id to parts for layers made of several parts). A cell that is not showable is a hole in
/// the board.
/// </summary>
public class Cell
{
	public Fruit fruit;
	public bool showable = true;
	public Dictionary<int, int> activeLayers = new Dictionary<int, int>();
	public Dictionary<int, MultiLayer> activeMultiLayers = new Dictionary<int, MultiLayer>();

	bool anyLayer(System.Func<LayerInfo, bool> test)
	{
		foreach (KeyValuePair<int, int> pair in activeLayers)
		{
			if (pair.Value <= 0)
				continue;
			LayerInfo info = LayerInfo.getById(pair.Key);
			if (info != null && test(info))
				return true;
		}
		return false;
	}

	public bool hasTopLayers
	{
		get { return anyLayer(info => info.isTopLayer); }
	}

	public bool hasBottomLayers
	{
		get { return anyLayer(info => info.isBottomLayer); }
	}

	public bool blockMovement
	{
		get { return anyLayer(info => info.blockMovement); }
	}

	public bool blockDetonation
	{
		get { return anyLayer(info => info.blockDetonation); }
	}

	public int getLayerCount(int layerId)
	{
		int count;
		activeLayers.TryGetValue(layerId, out count);
		return count;
	}

	public void setLayerCount(int layerId, int count)
	{
		if (count <= 0)
			activeLayers.Remove(layerId);
		else
			activeLayers[layerId] = count;
	}

	/// <summary>
	/// Copies the cell into another; the fruit is cloned so the copy keeps its state.
	/// </summary>
	public void copyTo(Cell other)
	{
		other.fruit = fruit == null ? null : fruit.clone();
		other.showable = showable;
		other.activeLayers = new Dictionary<int, int>(activeLayers);
		other.activeMultiLayers = new Dictionary<int, MultiLayer>();
		foreach (KeyValuePair<int, MultiLayer> pair in activeMultiLayers)
		{
			MultiLayer layer = new MultiLayer();
			layer.parts.AddRange(pair.Value.parts);
			other.activeMultiLayers[pair.Key] = layer;
		}
	}

	public static bool hasFruit(Cell cell)
	{
		return cell != null && cell.fruit != null;
	}

	public static bool canDetonateCell(Cell cell)
	{
		return cell != null && cell.showable;
	}

	public static bool canSwipeCell(Cell cell)
	{
		return cell != null && cell.showable && cell.fruit != null && !cell.blockMovement && !cell.fruit.isConditionalFruit;
	}

	/// <summary>
	/// True when a fruit can take part in a line of one colour.
	/// </summary>
	public static bool canMatchCell(Cell cell)
	{
		return cell != null && cell.showable && Fruit.hasColor(cell.fruit);
	}

	public static int getCellColor(Cell cell)
	{
		if (hasFruit(cell) && Fruit.hasColor(cell.fruit))
			return cell.fruit.color;
		return Fruit.NoColor;
	}

	public static bool isDelayedDetonation(Cell cell)
	{
		return hasFruit(cell) && cell.fruit.delayedDetonation > 0;
	}
}
