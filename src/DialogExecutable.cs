/// <summary>
/// A dialog waiting its turn in the ExecuteQueue: it is shown by the given action once no other
/// dialog is up, and is completed when it is dismissed.
/// </summary>
public class DialogExecutable : Executable
{
	private DialogController dialogController;
	private VoidDelegate showAction;
	private bool persistsBetweenScenes;
	private bool executed;

	public DialogExecutable(DialogController dialogController, VoidDelegate showAction, bool persistsBetweenScenes = false)
	{
		this.dialogController = dialogController;
		this.showAction = showAction;
		this.persistsBetweenScenes = persistsBetweenScenes;
	}

	public void Execute()
	{
		executed = true;
		showAction();
	}

	public bool Completed
	{
		get
		{
			// A dismissed dialog is stored by the pool (inactive) or destroyed (null).
			return executed && (dialogController == null || dialogController.Dismissing || !dialogController.gameObject.activeSelf);
		}
	}

	public bool CanExecute
	{
		get
		{
			return !DialogController.DialogsActive;
		}
	}

	public bool PersistsBetweenScenes
	{
		get
		{
			return persistsBetweenScenes;
		}
	}

	public int Priority
	{
		get
		{
			return 0;
		}
	}

	public bool ExecutesBetweenScenes
	{
		get
		{
			return false;
		}
	}
}
