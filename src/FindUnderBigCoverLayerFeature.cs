/// <summary>
/// The cover hiding the big lost animals: a match or a blast on the cell clears one layer.
/// </summary>
public class FindUnderBigCoverLayerFeature : StandartLayers
{
	public const string FEATURE_NAME = "FindUnderBigCoverLayer";

	public FindUnderBigCoverLayerFeature() : base(createConfig(FEATURE_NAME, "findUnderBigCoverLayer", 155, LayerInfo.bottom()))
	{
	}
}
