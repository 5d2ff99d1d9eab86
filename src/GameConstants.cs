using System.Collections.Generic;

/// <summary>
/// Battle pacing: delays around a battle and the chance, strength and length of the slow-motion
/// effects.
/// </summary>
public class GameConstants
{
	public const float preGameDelay = 1.5f;
	public const float endGameDelayWon = 2f;
	public const float endGameDelayLoss = 2f;

	public const float attackTimeSlowFraction = 0.1f;
	public const float attackTimeSlowScale = 0.3f;
	public const float attackTimeSlowDuration = 0.3f;

	public const float damageTimeSlowFraction = 0.1f;
	public const float damageTimeSlowScale = 0.3f;
	public const float damageTimeSlowDuration = 0.3f;

	/// <summary>
	/// Tips shown in turn on the loading dialog.
	/// </summary>
	public static List<string> flavorStrings = new List<string>
	{
		"Tap the left or right side of the screen to attack that side.",
		"A missed attack leaves your hero dazed for a moment.",
		"Upgrade armor and modules to raise your hero rating.",
	};
}
