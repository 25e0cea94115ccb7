namespace Boards
{
	/// <summary>
	/// The board layer a sprite is put on: under the fruits, with the fruits, or with the score
	/// texts above them. Default lets the creator pick (the fruit zone).
	/// </summary>
	public enum DrawZone
	{
		Default,
		UnderZone,
		FruitZone,
		ScoreZone
	}
}
