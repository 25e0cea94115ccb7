/// <summary>
/// Result of hitting a layer; allowPropagation false stops the other layer calculators.
/// </summary>
public class LayerDetonationResult
{
	public bool allowPropagation;
	public int layerId;
	public int layersLeft;
}
