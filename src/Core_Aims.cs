/// <summary>
/// Counts what the detonations collect towards the level's aims.
/// </summary>
public class Core_Aims
{
	public const int AimCollectedTime = 500;

	ShuffleMatch3Core core;

	public void init(ShuffleMatch3Core newCore)
	{
		core = newCore;
	}

	/// <summary>
	/// One item of a task type (of a colour, for fruits) was collected at point: the first
	/// unfinished aim it fits counts it.
	/// </summary>
	public void onAimIsCollected(int delay, FigureDetonation info, Point point, int taskType, int color = Fruit.NoColor)
	{
		if (!core.gameStarted)
			return;
		foreach (AimPart part in core.game_status.aims.aimParts)
		{
			if (part.aimInfo == null || part.aimInfo.taskType != taskType || part.remaining <= 0)
				continue;
			if (part.color != Fruit.NoColor && part.color != color)
				continue;
			part.remaining--;
			if (info != null)
				info.addAnimationAction(point, StateChange.create(CoreStates.AimCollected, point, AimCollectedTime, delay, 0, part));
			return;
		}
	}
}
