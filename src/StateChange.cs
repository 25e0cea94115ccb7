/// <summary>
/// One animation task: the cell at point goes into state (a DefaultFruitStates or CoreStates
/// value) at startTime for duration milliseconds. fruitId names the piece (or the layer id for a
/// layer change) and argument carries the state's details.
/// </summary>
public class StateChange
{
	public int state;
	public Point point;
	public int duration;
	public int startTime;
	public int fruitId;
	public object argument;

	public int endTime
	{
		get { return startTime + duration; }
	}

	public static StateChange create(int state, Point point, int duration, int startTime, int fruitId, object argument = null)
	{
		StateChange sc = new StateChange();
		sc.state = state;
		sc.point = point;
		sc.duration = duration;
		sc.startTime = startTime;
		sc.fruitId = fruitId;
		sc.argument = argument;
		return sc;
	}

	public override string ToString()
	{
		return "State " + state + " at " + point + " [" + startTime + ", " + endTime + ")";
	}
}
