/// <summary>
/// Animation details of a layer change: whether the removal shows an effect and whether the
/// new state shows at once. The layer count left goes with it.
/// </summary>
public class Layers_DetonationInfo
{
	public bool showDetonationEffect = true;
	public bool showNewImmediate;
	public int layersLeft;

	public Layers_DetonationInfo copy()
	{
		return (Layers_DetonationInfo)MemberwiseClone();
	}
}
