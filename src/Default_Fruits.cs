/// <summary>
/// Integer codes for fruit colours, fruit kinds and line-blast directions, read as shared static
/// fields by the line, normal, super-fruit and starting-booster handlers.
/// </summary>
public class StandartFruitColor
{
	public static int Green = 0;

	public static int Yellow;

	public static int Violet;

	public static int Orange;

	public static int Red;

	public static int Blue;

	public static int Pink;
}

public class StandartFruitType
{
	public static int Line = 0;

	public const int Normal = 1;

	public static int Super;

	public static int Bomb;
}

public class StandartFruitLineDirection
{
	public static int Vertical = 0;

	public static int Horizontal;

	public static int Both;
}
