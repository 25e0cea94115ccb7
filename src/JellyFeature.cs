/// <summary>
/// Jam under the fruits: a match or a blast on the cell clears one layer, and each cell cleared
/// counts for the Jelly aim ("We should collect the jam for the bear").
/// </summary>
public class JellyFeature : StandartLayers
{
	public JellyFeature() : base(createConfig("Jelly", "jelly", 100, LayerInfo.bottom(), TaskTypesConfig.Jelly))
	{
	}
}
