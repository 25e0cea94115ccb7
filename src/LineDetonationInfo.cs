/// <summary>
/// How a striped piece's blast runs: its direction (StandartFruitLineDirection), the time the
/// blast takes per cell, and the extra effects of the line+bomb combo.
/// </summary>
public class LineDetonationInfo
{
	public int lineDirection;
	public int linePropagationTime = 40;
	public bool shouldPlayLineBombBlink;
	public bool shouldPlayLineBombCenter;
}
