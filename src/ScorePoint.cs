/// <summary>
/// Score shown over one cell after a detonation, and the fruit it came from.
/// </summary>
public class ScorePoint
{
	public int score;
	public Fruit fruit;

	public ScorePoint(int score, Fruit fruit)
	{
		this.score = score;
		this.fruit = fruit;
	}
}
