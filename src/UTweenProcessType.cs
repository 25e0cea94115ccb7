/// <summary>
/// When UTweenManager.runAction starts an action: at once in runAction, so that the first step
/// takes effect before the call returns (and steps without duration run through).
/// </summary>
public enum UTweenProcessType
{
	runOnLaunch,
}
