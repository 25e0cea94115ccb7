/// <summary>
/// A shell with a fish in it: matches and blasts next to it open it, and each fish counts for the
/// Shell aim ("Feed the penguin with the fish").
/// </summary>
public class ShellFeature : StandartLayers
{
	public ShellFeature() : base(createConfig("Shell", "shell", 610, LayerInfo.top(false, true), TaskTypesConfig.Shell))
	{
	}
}
