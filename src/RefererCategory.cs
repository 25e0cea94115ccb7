/// <summary>
/// The screen a purchase was started from, for the analytics of payments.
/// </summary>
public enum RefererCategory
{
	ChooseLevelScene,
	LevelScene,
	StartLevelPopUp,
	AdditionalMovesPopUp,
	LivesPopUp,
	SpeedUpTask,
	StarterPackPopUp,
	WeekendSalePopUp,
	RestoredPurchase
}
