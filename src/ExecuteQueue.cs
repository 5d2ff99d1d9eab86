using System.Collections.Generic;

/// <summary>
/// Runs queued Executables one at a time: the next starts only when the current one is completed.
/// The highest Priority goes first, then the order of queueing. While a scene is loading only
/// those that execute between scenes start, and a level load drops those that do not persist
/// between scenes.
/// </summary>
public class ExecuteQueue : MonoBehaviorSingleton<ExecuteQueue>
{
	private List<Executable> executables = new List<Executable>();
	private Executable current;

	public override void Awake()
	{
		base.Awake();
		MonoBehaviorSingleton<SceneController>.Instance.PreLevelLoad += OnPreLevelLoad;
	}

	public void Enqueue(Executable executable)
	{
		executables.Add(executable);
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		if (current != null && !current.Completed)
		{
			return;
		}
		current = null;

		Executable next = null;
		foreach (Executable executable in executables)
		{
			if (!MonoBehaviorSingleton<SceneController>.Instance.SceneLoaded && !executable.ExecutesBetweenScenes)
			{
				continue;
			}
			if (executable.CanExecute && (next == null || executable.Priority > next.Priority))
			{
				next = executable;
			}
		}
		if (next != null)
		{
			executables.Remove(next);
			current = next;
			current.Execute();
		}
	}

	private void OnPreLevelLoad()
	{
		executables.RemoveAll(executable => !executable.PersistsBetweenScenes);
		if (current != null && !current.PersistsBetweenScenes)
		{
			current = null;
		}
	}
}
