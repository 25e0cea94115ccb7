/// <summary>
/// Tells the animation that a cell goes off in a special way (argument holds the details, e.g.
/// SuperFruitDetonationAnimationArguments).
/// </summary>
public class CellDetonationAnimationArguments
{
	public bool isCustomAnimation;
	public object argument;
}
