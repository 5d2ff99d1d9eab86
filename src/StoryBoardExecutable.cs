/// <summary>
/// A storyboard chain waiting its turn in the ExecuteQueue; it plays once no storyboard is showing
/// and is completed when its chain has finished.
/// </summary>
public class StoryBoardExecutable : Executable
{
	private StoryBoardDefinition storyBoardDefinition;
	private bool executed;

	public StoryBoardExecutable(StoryBoardDefinition storyBoardDefinition)
	{
		this.storyBoardDefinition = storyBoardDefinition;
	}

	public void Execute()
	{
		executed = true;
		MonoBehaviorSingleton<StoryBoardController>.Instance.PlayStoryBoard(storyBoardDefinition);
	}

	public bool Completed
	{
		get
		{
			return executed && !MonoBehaviorSingleton<StoryBoardController>.Instance.Showing;
		}
	}

	public bool CanExecute
	{
		get
		{
			return !MonoBehaviorSingleton<StoryBoardController>.Instance.Showing;
		}
	}

	public bool PersistsBetweenScenes
	{
		get
		{
			return false;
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
