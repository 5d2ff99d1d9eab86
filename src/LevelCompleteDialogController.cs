/// <summary>
/// Shown after a won battle: the stars earned and the end buttons.
/// </summary>
public class LevelCompleteDialogController : DialogController
{
	public StarUIController starUIController;
	public GameEndController gameEndController;
}
