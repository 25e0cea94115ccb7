/// <summary>
/// Result of one solver run, written to JSON as moves and score.
/// </summary>
public class SolverLevelResult : JSONSupport
{
	public int moves;
	public int score;
	
	
	public override JSONObject toJSON ()
	{
		var result = new JSONObject();
		result.set("moves", moves);
		result.set("score", score);
		
		return result;
	}
}
