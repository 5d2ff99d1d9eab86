/// <summary>
/// Shown after a lost battle: the end buttons.
/// </summary>
public class LevelDefeatDialogController : DialogController
{
	public GameEndController gameEndController;
}
