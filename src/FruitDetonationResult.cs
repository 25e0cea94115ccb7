/// <summary>
/// What removing a fruit leads to: whether the layer under it is hit too, whether the blast
/// reaches the neighbouring cells (and when), and the detonation it started, if any.
/// </summary>
public class FruitDetonationResult
{
	public bool removeBottomLayer;
	public bool propagateToNeighboors;
	public int propagateToNeighboorsDelay;
	public FigureDetonation info;
}
