/// <summary>
/// How a level screen was reached. LevelPopUp.Mode holds the same values; None is the same value as
/// OpenLevel, the start of a level, which is what the level pop-up checks for.
/// </summary>
public enum LevelEndType
{
	OpenLevel = 0,
	LoseLevel = 1,
	WinLevel = 2,
	Quit = 3,
	None = OpenLevel
}
