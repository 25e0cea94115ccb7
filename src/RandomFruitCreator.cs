using System;

/// <summary>
/// A hook that may turn the fruit just put on a cell into something else; it returns the new
/// fruit, or null to leave the cell alone.
/// </summary>
public class RandomFruitCreator
{
	public readonly Func<Point, Fruit> create;

	public RandomFruitCreator(Func<Point, Fruit> create)
	{
		this.create = create;
	}
}
