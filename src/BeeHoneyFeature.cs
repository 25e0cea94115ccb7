/// <summary>
/// Bees under the fruits: a match on the cell makes honey there (HoneyFeature), which the next
/// match collects ("Let's create honey").
/// </summary>
public class BeeHoneyFeature : StandartLayers
{
	public BeeHoneyFeature() : base(createConfig("BeeHoney", "beeHoney", 130, LayerInfo.bottom(), algorithmCreator: c => new BeeHoneyAlgorithmExtension(c)))
	{
	}
}
