/// <summary>
/// A rock: fills its cell, stops falling fruits and is never broken.
/// </summary>
public class RockFeature : StandartLayers
{
	public RockFeature() : base(createConfig("Rock", "rock", 730, LayerInfo.top(false, false), noDetonation: true))
	{
	}
}
