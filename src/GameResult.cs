/// <summary>
/// Three string constants naming game outcomes: a win, a defeat and an abort.
/// </summary>
public class GameResult
{
	public static readonly string WIN = "Win";
	public static readonly string DEFEATED = "Defeated";
	public static readonly string ABORTED = "Aborted";
}
