namespace Boards
{
	/// <summary>
	/// An extension's score colour for a fruit, or null when the fruit is not its own.
	/// </summary>
	public delegate ScoreColor GetFruitColor(Fruit fruit);
}
