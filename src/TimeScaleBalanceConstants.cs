/// <summary>
/// How the user's battle speed multiplier moves with results, and the soft currency reward
/// multiplier that goes with it (part of the metadata's constants). The multiplier stays within
/// lowerBound..upperBound; a win with at least increaseHealthFraction of health and armor left
/// raises it by increaseDelta, a win at or below decreaseHealthFraction changes it by
/// decreaseDelta, and a loss by deathDelta.
/// </summary>
public class TimeScaleBalanceConstants
{
	public float lowerBound;
	public float upperBound;
	public float lowerBoundRewardMultiplier;
	public float upperBoundRewardMultiplier;
	public float increaseHealthFraction;
	public float decreaseHealthFraction;
	public float increaseDelta;
	public float decreaseDelta;
	public float deathDelta;

	public float TimeScaleMultiplierWidth
	{
		get
		{
			return upperBound - lowerBound;
		}
	}
}
