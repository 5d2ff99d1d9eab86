/*
 * Queues non-network quest progresses as they reach their target. On each LateUpdate it shows one
 * toast with the goal text and a sound, but only when a toaster exists, is idle and no dialog is
 * open. The toaster reference is dropped before each level load and found again afterwards.
 */
using System.Collections.Generic;

using UnityEngine;

public class QuestToastController : MonoBehaviorSingleton<QuestToastController>
{
	private QuestButtonToasterController toasterController;

	private Queue<QuestProgress> questProgresses = new Queue<QuestProgress>();

	private bool AllowToast
	{
		get
		{
			return (toasterController != null && !toasterController.Showing && !DialogController.DialogsActive);
		}
	}

	#region MonoBehavior

	private void Start()
	{
		Register();
	}

	private void OnEnable()
	{
		Register();
	}

	private void OnDisable()
	{
		Unregister();
	}

	#endregion

	private void Register()
	{
		// Start and OnEnable both run on first activation, so unsubscribing first prevents double
		// subscriptions.
		Unregister();
		QuestProgress.QuestFullyProgressed += OnQuestFullyProgressed;
		MonoBehaviorSingleton<SceneController>.Instance.PreLevelLoad += OnPreLevelLoad;
		MonoBehaviorSingleton<SceneController>.Instance.PostLevelLoad += OnPostLevelLoad;
	}

	private void Unregister()
	{
		QuestProgress.QuestFullyProgressed -= OnQuestFullyProgressed;
		MonoBehaviorSingleton<SceneController>.Instance.PreLevelLoad -= OnPreLevelLoad;
		MonoBehaviorSingleton<SceneController>.Instance.PostLevelLoad -= OnPostLevelLoad;
	}

	private void OnQuestFullyProgressed(QuestProgress questProgress)
	{
		if (!questProgress.NetworkAchievement)
		{
			questProgresses.Enqueue(questProgress);
		}
	}

	private void OnPreLevelLoad()
	{
		// Clearing the reference stops toasts while the old scene's toaster is going away; queued
		// progresses wait.
		toasterController = null;
	}

	private void OnPostLevelLoad()
	{
		toasterController = FindObjectOfType<QuestButtonToasterController>();
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();

		if (AllowToast == false)
		{
			return;
		}

		if (questProgresses.Count > 0)
		{
			// At most one toast starts per frame; the rest stay queued until AllowToast is true
			// again.
			QuestProgress questProgress = questProgresses.Dequeue();
			toasterController.Show(questProgress.FormattedGoalText);
			MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.toastCompletedQuest);
		}
	}
}
