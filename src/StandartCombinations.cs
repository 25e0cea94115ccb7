using System.Collections.Generic;

/// <summary>
/// The feature of the standard pieces: plain fruits, striped (line) pieces from a line of four,
/// super pieces from a line of five, bombs from an L or T, their swap combos, the starting
/// boosters and the end-of-level bonus. It also numbers the standard piece types, directions
/// and colours.
/// </summary>
public class StandartCombinations : Match3Feature
{
	/// <summary>
	/// The colours pieces can have; a level plays with the first "colors" of them.
	/// </summary>
	public static List<int> allowedColors = new List<int>() { 1, 2, 3, 4, 5, 6 };

	static StandartCombinations()
	{
		StandartFruitType.Line = 0;
		StandartFruitType.Super = 2;
		StandartFruitType.Bomb = 3;

		StandartFruitLineDirection.Vertical = 0;
		StandartFruitLineDirection.Horizontal = 1;
		StandartFruitLineDirection.Both = 2;

		StandartFruitColor.Green = 0;
		StandartFruitColor.Yellow = 1;
		StandartFruitColor.Violet = 2;
		StandartFruitColor.Orange = 3;
		StandartFruitColor.Red = 4;
		StandartFruitColor.Blue = 5;
		StandartFruitColor.Pink = 6;
	}

	public StandartCombinations()
	{
		featureName = "StandartCombinations";
	}

	public override AlgorithmExtension createExtension(LevelInfo level)
	{
		return new StandartCombinations_AlgorithmExtension();
	}
}
