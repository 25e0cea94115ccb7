/// <summary>
/// A ship made of several layers: each match or blast next to it takes one layer off, and each
/// ship finished counts for the MultiCake aim ("Let's collect all the ships").
/// </summary>
public class MultiCakeFeature : StandartLayers
{
	public MultiCakeFeature() : base(createConfig("MultiCake", "multiCake", 740, LayerInfo.top(false, true), TaskTypesConfig.MultiCake))
	{
	}
}
