/// <summary>
/// Revives in battle: how many, their price, and how long the offer stays up.
/// </summary>
public class ReviveConstants
{
	/// <summary>
	/// A level that must be unlocked before revives are offered; null for none.
	/// </summary>
	public static readonly string requiredLevelName = null;
	public const int revivesAllowed = 1;
	public const string itemPriceName = "Revive";
	public const double allowReviveDuration = 5.0;
	public const double graceReviveDuration = 1.0;
	/// <summary>
	/// When set, the countdown is only shown and the offer waits for a button.
	/// </summary>
	public const bool fakeTimer = false;
}
