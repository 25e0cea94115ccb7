/// <summary>
/// A kind of level aim (a task type): its id, its name in the level JSON, how hard one item of
/// it is for the solver, and the texts the pop-ups show (keys for Translation._; loseTextCount
/// has a {count} placeholder).
/// </summary>
public class AimInfo
{
	public int taskType;
	public string name;
	public float hardness = 1f;
	public string description;
	public string winText;
	public string loseTextCount;
	public string loseTextSome;
}
