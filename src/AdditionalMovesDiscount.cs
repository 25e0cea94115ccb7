/// <summary>
/// Kinds of price cut on extra moves. LastLifeDiscount: the level was started with the last life,
/// so the moves come with an hour of unlimited lives.
/// </summary>
public enum AdditionalMovesDiscount
{
	LastLifeDiscount
}
