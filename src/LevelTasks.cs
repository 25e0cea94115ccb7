using System.Collections.Generic;

/// <summary>
/// The aims of a level (LevelInfo.tasks) or what is left of them (GameStatus.aims).
/// </summary>
public class LevelTasks
{
	public readonly List<AimPart> aimParts = new List<AimPart>();

	/// <summary>
	/// The main aim, the one the level pop-ups describe.
	/// </summary>
	public AimPart getGeneralAimInfo()
	{
		return aimParts.Count > 0 ? aimParts[0] : null;
	}

	public bool isCompleted()
	{
		foreach (AimPart part in aimParts)
		{
			if (part.remaining > 0)
				return false;
		}
		return true;
	}

	public LevelTasks clone()
	{
		LevelTasks copy = new LevelTasks();
		foreach (AimPart part in aimParts)
			copy.aimParts.Add(part.clone());
		return copy;
	}
}
