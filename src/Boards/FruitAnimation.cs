namespace Boards
{
	/// <summary>
	/// An extension's clip for a fruit, or null when the fruit is not its own.
	/// </summary>
	public delegate DragonBonesClipWrap FruitAnimation(Fruit fruit);
}
