/// <summary>
/// Results on one difficulty of a level: best stars, number of attempts and best winning time.
/// </summary>
public class LevelDifficultyProgress
{
	public int stars;
	public int attempts;
	public double time;

	/// <summary>
	/// Every result is an attempt; stars only go up, and a win's time is kept when it is faster.
	/// </summary>
	public void Update(int starCount, double time)
	{
		attempts++;
		if (starCount > stars)
		{
			stars = starCount;
		}
		if (starCount > 0 && (this.time <= 0 || time < this.time))
		{
			this.time = time;
		}
	}
}
