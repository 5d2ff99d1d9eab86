/*
 * Shows the user's uncollected, non-network quest progresses in a scroll view whose cells are
 * built on demand through IScrollDelegate. Show clears the new-quest markers and calls Refresh,
 * which rebuilds and sorts the list and marks progresses absent from the previous list as new.
 * Each cell gets a back reference to this controller and its new flag when it is created. Closing
 * queues requested quest syncs and sends the request queue before dismissing.
 */
using System.Collections.Generic;

using TMPro;

using UnityEngine;

public class QuestDialogController : DialogController, IScrollDelegate
{
	public TextMeshProUGUI titleText;

	public ScrollView scrollView;

	private List<QuestProgress> progresses = new List<QuestProgress>();
	private HashSet<QuestProgress> newProgresses = new HashSet<QuestProgress>();

	private bool _scrollEnabled;
	public bool ScrollEnabled
	{
		get
		{
			return _scrollEnabled;
		}
		set
		{
			_scrollEnabled = value;
			// The setter also toggles the ScrollView component so the flag and the component stay
			// in step.
			scrollView.enabled = value;
		}
	}

	#region Scroll View

	float IScrollDelegate.CellSize(int index)
	{
		// Every cell has the same size of 130, whatever its index.
		return 130f;
	}

	int IScrollDelegate.CellCount
	{
		get
		{
			return progresses.Count;
		}
	}

	GameObject IScrollDelegate.CreateCellAtIndex(int index)
	{
		QuestCellController cellController = Get<QuestCellController>();
		QuestProgress questProgress = progresses[index];
		cellController.questDialogController = this;
		// The new flag comes from newProgresses, which Refresh fills.
		cellController.Setup(questProgress, index, newProgresses.Contains(questProgress));
		return cellController.gameObject;
	}

	#endregion

	#region DialogController

	protected override void Awake()
	{
		base.Awake();
		scrollView.scrollDelegate = this;
		titleText.text = "QUESTS";
		ScrollEnabled = true;
	}

	public override void Show()
	{
		// Clearing first means only progresses missing from the list kept since the last Refresh
		// are highlighted on this Show.
		newProgresses.Clear();
		Refresh();
		base.Show();
	}

	#endregion

	public void Refresh()
	{
		List<QuestProgress> uncollectedProgresses = new List<QuestProgress>();
		foreach (QuestProgress questProgress in User.Instance.QuestProgresses.Values)
		{
			if (questProgress.QuestDefinition.NetworkAchievement)
			{
				continue;
			}
			if (false == questProgress.Collected)
			{
				uncollectedProgresses.Add(questProgress);
			}
			// This compares against the previous list before it is replaced below. Collected
			// progresses can therefore be flagged here even though they are not listed.
			if (progresses.Contains(questProgress) == false)
			{
				newProgresses.Add(questProgress);
			}
		}

		// Sort uses QuestProgress.CompareTo: completed quests come first, then quests in ascending
		// order of reward amount.
		uncollectedProgresses.Sort();

		progresses = uncollectedProgresses;
		scrollView.RefreshCells();
		scrollView.SetPositionToIndex(0);
	}

	public void OnCloseButtonPressed()
	{
		// Pending progress syncs are queued before SendRequests, so they are included when the
		// queue is sent.
		QuestController.Instance.SyncQuestsIfRequested();
		MonoBehaviorSingleton<RequestQueue>.Instance.SendRequests();
		Dismiss();
	}

	public void SetPositionToQuestProgress(QuestProgress questProgress)
	{
		for (int i = 0; i < progresses.Count; i++)
		{
			// Matching is by reference; a progress that is not listed leaves the position
			// unchanged.
			if (progresses[i] == questProgress)
			{
				scrollView.SetPositionToIndex(i);
				break;
			}
		}
	}

	public QuestProgress FindCollectibleQuestProgress()
	{
		// Because completed quests sort first, this returns the first collectable progress in
		// display order, or null if there is none.
		foreach (QuestProgress questProgress in progresses)
		{
			if (questProgress.Collectable)
			{
				return questProgress;
			}
		}

		return null;
	}

	public QuestCellController FindQuestCellControllerForQuestProgress(QuestProgress questProgress)
	{
		for (int i = 0; i < progresses.Count; i++)
		{
			if (progresses[i] == questProgress)
			{
				// Returns whatever the scroll view holds for that index; the method returns null
				// when the progress is not listed.
				return scrollView.ComponentForIndex<QuestCellController>(i);
			}
		}
		return null;
	}
}
