/// <summary>
/// How a tutorial ended.
/// </summary>
public enum TutorialState
{
	Passed,
	Skipped
}
