/// <summary>
/// What a purchase buys, for the analytics of payments (real money and coins alike).
/// </summary>
public enum PaymentCategory
{
	Coins,
	CoinsPack,
	Boosters,
	Lives,
	Moves,
	Moves_Discount,
	WeekendSale,
	SeasonalSale,
	Transaction_1,
	AverageCheck,
	HigherCheck
}
