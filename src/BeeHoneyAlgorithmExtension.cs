/// <summary>
/// Bees make honey: each bee layer a match takes off puts a honey layer (HoneyFeature) on the
/// cell, which a later match collects. The honey feature comes first in the list, so the match
/// that makes honey does not collect it at once.
/// </summary>
public class BeeHoneyAlgorithmExtension : Layers_AlgorithmExtension
{
	LayerInfo honey;

	public BeeHoneyAlgorithmExtension(StandartLayers.Config config) : base(config)
	{
	}

	public override void init()
	{
		base.init();
		honey = findGameLayer(algorithm, HoneyFeature.FEATURE_NAME);
	}

	protected override LayerDetonationResult removeLayer(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		LayerDetonationResult result = base.removeLayer(delay, info, point, cell, isNeighbour, animationArguments);
		if (result == null || honey == null)
			return result;
		int layers = cell.getLayerCount(honey.layerId) + 1;
		cell.setLayerCount(honey.layerId, layers);
		info.addAnimationAction(point, StateChange.create(CoreStates.LayerAdded, point, LayerChangeTime, delay + LayerChangeTime, honey.layerId, new Layers_DetonationInfo() { layersLeft = layers }));
		core.solver.onLayerChanged(honey, 1);
		return result;
	}
}
