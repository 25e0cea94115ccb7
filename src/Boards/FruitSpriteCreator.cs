namespace Boards
{
	/// <summary>
	/// Creates the sprite of a fruit at a cell, or returns null when the fruit is not the
	/// extension's own.
	/// </summary>
	public delegate TableSprite FruitSpriteCreator(Fruit fruit, Point p, DrawZone zone);
}
