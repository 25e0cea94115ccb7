/// <summary>
/// The ball the animals are moved down to (MoveDown1Feature, MoveDown2Feature): an animal
/// reaching a cell with it is collected. It is never removed.
/// </summary>
public class MoveDownLayerFeature : StandartLayers
{
	public const string FEATURE_NAME = "MoveDownLayer";

	public MoveDownLayerFeature() : base(createConfig(FEATURE_NAME, "moveDownLayer", 160, LayerInfo.bottom(), noDetonation: true))
	{
	}
}
