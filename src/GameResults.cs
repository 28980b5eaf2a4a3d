/// <summary>
/// Outcome of one game, filled by Game and passed to the results menu.
/// </summary>
public class GameResults
{
	public int Score;
	public int Duration;
	public bool NewHighScore;
	public bool NewTodayHighScore;
	public int AverageScoreDelta;
	public int XP;
}
