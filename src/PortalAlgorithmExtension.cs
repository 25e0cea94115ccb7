using System.Collections.Generic;

/// <summary>
/// Portals: the grid digit of an entrance (PortalInFeature) and of an exit (PortalOutFeature) is
/// the pair's number. A fruit falls from entrance N into exit N as if the exit were just below it,
/// so the cells under the exit fill through the portal; the cell under an entrance gets new fruits,
/// as the top of a column does.
/// </summary>
public class PortalAlgorithmExtension : Layers_AlgorithmExtension
{
	public PortalAlgorithmExtension(StandartLayers.Config config) : base(config)
	{
	}

	public override void onGameStart()
	{
		base.onGameStart();
		LayerInfo entranceLayer = findGameLayer(algorithm, PortalInFeature.FEATURE_NAME);
		if (entranceLayer == null)
			return;
		Dictionary<int, Point> entrances = new Dictionary<int, Point>();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			if (cell.getLayerCount(entranceLayer.layerId) > 0)
				entrances[cell.getLayerCount(entranceLayer.layerId)] = p;
		});
		// Each exit to its entrance, one exit per entrance.
		Dictionary<Point, Point> links = new Dictionary<Point, Point>();
		algorithm.table.forEach(delegate(Cell cell, Point p) {
			Point entrance;
			if (entrances.Remove(cell.getLayerCount(layerInfo.layerId), out entrance))
				links[p] = entrance;
		});
		Point.Modifier straight = core.fallDown.above;
		core.fallDown.above = delegate(Point p) {
			Point entrance;
			if (links.TryGetValue(p, out entrance))
				return entrance;
			Point next = straight(p);
			return links.ContainsValue(next) ? null : next;
		};
	}
}
