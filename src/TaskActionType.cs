/// <summary>
/// One step of a task's script, played by TasksActionViewer. Stored by name in tasks.json.
/// </summary>
public enum TaskActionType
{
	None = 0,
	SmallDialog,
	BigDialog,
	Delay,
	MoveTo,
	HeroAction,
	HideHero,
	CameraFollowHero,
	FocusOnGroup,
	ChangeState,
	ChangeStateTemporary,
	ChangeStateChoose,
	ChangeStateWithTimer,
	MarkTaskDone,
	GivePrize,
	SomeTimeLaterStart,
	SomeTimeLaterHide
}
