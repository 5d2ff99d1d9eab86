/// <summary>
/// Hero settings: the hero every user owns, evolution steps, and the levels whose completion
/// unlocks parts of the interface.
/// </summary>
public class PlayerConstants
{
	public const string defaultHero = "Knight";
	/// <summary>
	/// Evolutions that make up one evolution level.
	/// </summary>
	public const int subEvolutionCount = 3;
	/// <summary>
	/// Height above the hero of the "MISS" callout.
	/// </summary>
	public const float callOutTextY = 2.5f;

	public const string levelInfoCloseUnlockLevel = "1";
	public const string heroSelectUnlockLevel = "1";
	public const string timerUnlockLevel = "1";
	public const string pauseUnlockLevel = "1";
}
