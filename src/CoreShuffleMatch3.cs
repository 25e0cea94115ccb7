/// <summary>
/// The feature every level uses: the match-3 core itself (ShuffleMatch3Core).
/// </summary>
public class CoreShuffleMatch3 : Match3Feature
{
	public CoreShuffleMatch3()
	{
		featureName = "Core";
	}

	public override AlgorithmExtension createExtension(LevelInfo level)
	{
		return new ShuffleMatch3Core();
	}
}
