using System;
using System.Collections.Generic;

/// <summary>
/// Hungry animals of one colour: a match of that colour beside an animal feeds it (one layer of
/// its hunger); nothing else hurts it. Each animal's state is a ColorEaterPointInfo: its point
/// and colour, whether it has eaten during the move (_detonated), whether a move is running
/// (_listening_move) and how many moves in a row it has gone hungry (missedEat).
/// </summary>
public class ColorEaterAlgorithmExtension : Layers_AlgorithmExtension
{
	readonly int color;
	List<ColorEaterPointInfo> eaters = new List<ColorEaterPointInfo>();

	/// <summary>
	/// The Config of the hungry animals of one colour (ColorEater1 to ColorEater6).
	/// </summary>
	public static StandartLayers.Config getConfig(int color)
	{
		return StandartLayers.createConfig("ColorEater" + color, "colorEater" + color, 750, LayerInfo.top(false, true), TaskTypesConfig.ColorEater, c => new ColorEaterAlgorithmExtension(c, color));
	}

	public ColorEaterAlgorithmExtension(StandartLayers.Config config, int color) : base(config)
	{
		this.color = color;
	}

	public override void init()
	{
		base.init();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (cell.getLayerCount(layerInfo.layerId) > 0)
				eaters.Add(new ColorEaterPointInfo() { _current_point = p, _color = color });
		});
	}

	protected override LayerDetonationResult removeLayer(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		ColorEaterPointInfo eater = eaters.Find(e => e._current_point.Equals(point));
		if (eater == null || !isNeighbour || info == null || info.figureCenterFruit == null || info.figureCenterFruit.color != eater._color)
			return null;
		LayerDetonationResult result = base.removeLayer(delay, info, point, cell, isNeighbour, animationArguments);
		if (result != null)
			eater._detonated = true;
		return result;
	}

	public override List<Action<bool>> getDetonationStartCallbacks()
	{
		return new List<Action<bool>>() { onMoveStart };
	}

	public override List<Func<bool, bool>> getDetonationFinishCallbacks()
	{
		return new List<Func<bool, bool>>() { onMoveEnd };
	}

	void onMoveStart(bool userInitiated)
	{
		foreach (ColorEaterPointInfo eater in eaters)
		{
			eater._listening_move = true;
			eater._detonated = false;
		}
	}

	bool onMoveEnd(bool moveMade)
	{
		foreach (ColorEaterPointInfo eater in eaters)
		{
			if (!eater._listening_move || !moveMade)
				continue;
			eater._listening_move = false;
			bool hungry = algorithm.table.getCell(eater._current_point).getLayerCount(layerInfo.layerId) > 0;
			eater.missedEat = hungry && !eater._detonated ? eater.missedEat + 1 : 0;
		}
		return false;
	}

	public override object saveState()
	{
		return eaters.ConvertAll(e => e.clone());
	}

	public override void restoreState(object state)
	{
		eaters = (List<ColorEaterPointInfo>)state;
	}
}
