/// <summary>
/// The cover hiding the lost little pandas: a match or a blast on the cell clears one layer.
/// </summary>
public class FindUnderLayerFeature : StandartLayers
{
	public const string FEATURE_NAME = "FindUnderLayer";

	public FindUnderLayerFeature() : base(createConfig(FEATURE_NAME, "findUnderLayer", 150, LayerInfo.bottom()))
	{
	}
}
