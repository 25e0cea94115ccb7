/// <summary>
/// A black shell with a fish in it: only a blast on its cell (a special piece) opens it, not a
/// match beside it; each fish counts for the Shell aim like the plain shell's.
/// </summary>
public class BlackShellFeature : StandartLayers
{
	public BlackShellFeature() : base(createConfig("BlackShell", "blackShell", 620, LayerInfo.top(false, false), TaskTypesConfig.Shell))
	{
	}
}
