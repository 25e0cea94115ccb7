/// <summary>
/// A flying bonus or penalty: when its last layer is cleared it flies to the moves counter and
/// changes the moves left by its amount.
/// </summary>
public class FlyingAlgorithmExtension : Layers_AlgorithmExtension
{
	readonly int moves;

	public FlyingAlgorithmExtension(StandartLayers.Config config, int moves) : base(config)
	{
		this.moves = moves;
	}

	protected override LayerDetonationResult removeLayer(int delay, FigureDetonation info, Point point, Cell cell, bool isNeighbour, CellDetonationAnimationArguments animationArguments = null)
	{
		LayerDetonationResult result = base.removeLayer(delay, info, point, cell, isNeighbour, animationArguments);
		if (result != null && result.layersLeft == 0)
		{
			if (moves > 0)
				core.game_status.addMoves(moves);
			else
				core.game_status.subtractMoves(-moves);
		}
		return result;
	}
}
