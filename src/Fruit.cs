/// <summary>
/// A piece on the board. type is a StandartFruitType value, color a playable colour (above 0;
/// StandartFruitColor.Green, 0, marks a colourless special) and ID identifies the piece for the
/// animation. delayedDetonation above 0 counts down hits before a special goes off. counter is
/// for a feature's own fruit kind (a timer's moves left, a chameleon's moves to its next colour).
/// </summary>
public class Fruit
{
	public const int NoColor = -1;

	public int ID;
	public int color;
	public int type;
	public int lineDirection;
	public int delayedDetonation;
	public bool isConditionalFruit;
	public int counter;

	public Fruit(int id, int color, int type, int lineDirection)
	{
		ID = id;
		this.color = color;
		this.type = type;
		this.lineDirection = lineDirection;
	}

	public static bool hasColor(Fruit fruit)
	{
		return fruit != null && fruit.color > StandartFruitColor.Green;
	}

	public Fruit clone()
	{
		Fruit f = new Fruit(ID, color, type, lineDirection);
		f.delayedDetonation = delayedDetonation;
		f.isConditionalFruit = isConditionalFruit;
		f.counter = counter;
		return f;
	}

	public override string ToString()
	{
		return "Fruit#" + ID + "(color " + color + ", type " + type + ")";
	}
}
