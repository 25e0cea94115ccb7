/// <summary>
/// When UTweenManager.runAction starts an action: on the manager's next Update (the default), or
/// at once in runAction, so that the first step takes effect before the call returns (and steps
/// without duration run through).
/// </summary>
public enum UTweenProcessType
{
	runOnUpdate,
	runOnLaunch,
}
