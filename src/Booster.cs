/// <summary>
/// The boosters: four used on the board, three chosen before a level starts. The order is the
/// order of the prize and confirmation icons (DailyBonusPopUp.PrizeIcons,
/// PaymentConfirmationInfo.Icon) and of the booster sprites lists; the value is also the booster's
/// index in Player.boosters.
/// </summary>
public enum Booster
{
	Bomb = 0,
	Stripes = 1,
	Shuffle = 2,
	Swipe = 3,
	Start_Moves5 = 4,
	Start_BombStripe = 5,
	Start_Super = 6
}
