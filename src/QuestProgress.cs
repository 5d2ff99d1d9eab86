/*
 * Tracks one user's progress on one quest, with subclasses supplying targets, actions and event
 * handlers through virtual members. Setting Progress checks completion, raises
 * QuestFullyProgressed once per quest name through QuestController's FreshlyProgressedQuests, and
 * flags a sync. SyncIfRequested then queues a SetQuestProgressCommand. Collect grants the item
 * reward, flushes pending progress, moves the quest from QuestProgresses to QuestsCompleted,
 * queues a FinishQuestProgressCommand and refills quests. The remaining accessors resolve related
 * definitions by name and fill the goal text placeholders.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class QuestProgress : IComparable<QuestProgress>
{
	public delegate void QuestProgressParameter(QuestProgress questProgress);
	/// <summary>
	/// The event starts with an empty delegate, so raising it needs no null check.
	/// </summary>
	public static event QuestProgressParameter QuestFullyProgressed = delegate { };

	public string questDefinitionName;

	public float progress;

	public QuestProgress()
	{
		// A virtual call from the constructor runs a subclass override before that subclass's own
		// constructor body. Overrides must not depend on fields set there.
		RegisterGameDispatchEvents();
	}

	#region Accessors
	public virtual float Progress
	{
		get
		{
			return progress;
		}
		set
		{
			progress = value;
			// Completion is checked before the sync is flagged, so the first set that reaches the
			// target raises QuestFullyProgressed.
			CheckCompletion();
			RequestSync();
		}
	}

	public void CheckCompletion()
	{
		// FreshlyProgressedQuests is keyed by quest name. Repeated sets past the target, or a new
		// progress for the same name, raise the event only once while the name stays in that set.
		if (Completed && !QuestController.Instance.FreshlyProgressedQuests.Contains(questDefinitionName))
		{
			QuestController.Instance.FreshlyProgressedQuests.Add(questDefinitionName);
			SendQuestFullyProgressed();
			RequestSync();
		}
	}

	protected void SendQuestFullyProgressed()
	{
		QuestFullyProgressed(this);
	}

	public virtual float ProgressTarget
	{
		get
		{
			return QuestDefinition.progressTarget;
		}
	}

	public bool SyncRequested
	{
		get;
		private set;
	}

	public virtual string GoActionText
	{
		get
		{
			return "GO";
		}
	}

	public virtual bool GoActionAvailable
	{
		get
		{
			return false;
		}
	}

	public virtual void GoAction() { }
	#endregion

	#region Definitions
	private QuestDefinition _questDefinition;
	public QuestDefinition QuestDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey(MetaData.Instance.questDefinitions, ref _questDefinition, questDefinitionName);
		}
	}
	#endregion

	#region Dispatch events
	~QuestProgress()
	{
		// The finalizer removes any subscriptions still held on User, the game controller and the
		// dispatch events.
		UnregisterGameEvents();
		UnregisterUserEvents();
		UnregisterGameDispatchEvents();
	}

	public virtual void RegisterUserEvents()
	{
		// Unsubscribing first keeps repeated calls from adding OnItemCountUpdated twice.
		UnregisterUserEvents();
		if (User.Instance != null)
		{
			User.Instance.ItemCountUpdated += OnItemCountUpdated;
		}
	}

	public virtual void UnregisterUserEvents()
	{
		if (User.Instance != null)
		{
			User.Instance.ItemCountUpdated -= OnItemCountUpdated;
		}
	}

	public virtual void RegisterGameEvents()
	{
		// Subscribes only when a game controller exists; otherwise the call does nothing.
		if (GameController.gameController != null)
		{
			UnregisterGameEvents();
			GameController.gameController.gameOver.GameOverComplete += OnGameOverComplete;
		}
	}

	public virtual void UnregisterGameEvents()
	{
		if (GameController.gameController != null)
		{
			GameController.gameController.gameOver.GameOverComplete -= OnGameOverComplete;
		}
	}

	protected virtual void UnregisterGameDispatchEvents() { }
	protected virtual void RegisterGameDispatchEvents()
	{
		UnregisterGameDispatchEvents();
	}
	#endregion

	#region Syncing

	public void RequestSync()
	{
		SyncRequested = true;
	}

	public void SyncIfRequested()
	{
		if (SyncRequested)
		{
			Sync();
		}
	}

	public void Collect()
	{
		if (QuestDefinition == null)
		{
			// A missing definition or an already collected quest logs an error and changes
			// nothing.
			Debug.LogError("QuestProgress::Complete - Missing QuestDefinition, cannot complete");
			return;
		}

		if (Collected)
		{
			Debug.LogError("QuestProgress::Complete - Attempting to complete a quest twice");
			return;
		}

		// Network achievements skip the item reward but are still moved to completed.
		if (!NetworkAchievement)
		{
			if (QuestDefinition.RewardItemDefinition != null)
			{
				User.Instance.UpdateItemCount(QuestDefinition.RewardItemDefinition, QuestDefinition.rewardAmount, "Quest Reward");
				DialogController.Get<ItemObtainedDialogController>().Show(QuestDefinition.RewardItemDefinition.name, QuestDefinition.rewardAmount, null);
			}
			else
			{
				Debug.LogWarningFormat("QuestProgress::Complete - No reward definition defined {0}", questDefinitionName);
			}
		}

		// Pending progress is synced before the quest is added to QuestsCompleted. Afterwards
		// Collected would be true, and Sync would send nothing.
		SyncIfRequested();

		// Removing the entry ends InProgress, and adding the name makes both Collected and
		// QuestDefinition.Completed true.
		User.Instance.QuestProgresses.Remove(questDefinitionName);
		User.Instance.QuestsCompleted.Add(questDefinitionName);

		// Manual trigger for quest completion
		Singleton<GameDispatch>.Instance.OnQuestCompleted(QuestDefinition);

		FinishQuestProgressCommand finishCommand = new FinishQuestProgressCommand();
		finishCommand.questDefinitionName = questDefinitionName;
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(finishCommand);

		// Check if any new quests must be re-generated
		Session.questController.FillQuests();
	}

	public virtual void Sync()
	{
		// Collected progresses send no command, but the request flag is cleared either way.
		if (false == Collected)
		{
			SetQuestProgressCommand setCommand = new SetQuestProgressCommand();
			setCommand.questDefinitionName = questDefinitionName;
			setCommand.progress = Progress;
			MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(setCommand);
		}
		SyncRequested = false;
	}
	#endregion

	#region QuestProgress
	public virtual string ProgressText
	{
		get
		{
			if (Completed)
			{
				return "100%";
			}
			// Below the target the raw values are shown; for example, progress 2 of 5 gives 2/5.
			return string.Format("{0}/{1}", Mathf.Min(Progress, ProgressTarget), ProgressTarget);
		}
	}

	protected string PercentProgressText
	{
		get
		{
			// A zero target counts as fully done, which also avoids a division by zero.
			if (ProgressTarget == 0)
			{
				return "100%";
			}
			return StringUtility.FormatAsStringPercent(Mathf.Clamp(Progress / ProgressTarget, 0, 1));
		}
	}

	public string FormattedGoalText
	{
		get
		{
			try
			{
				// Placeholder indices follow this array: {0} target, {1} level, {2} difficulty,
				// {3} item, {4} armor, {5} module, {6} keyword, {7} time, {8} ability.
				object[] goalTextArgs = { ProgressTarget, LevelDisplayNameString, GameDifficultyDisplayNameString, ItemDisplayName, ArmorDisplayName, ModuleDisplayName, Keyword, TimeString, AbilityDisplayName };
				return string.Format(QuestDefinition.goalText, goalTextArgs);
			}
			catch(Exception e)
			{
				// A format error, such as an index above 8, or a null goal text ends up here and
				// yields an empty string.
				Debug.LogWarning("QuestProgress::FormattedGoalText - Incorrectly formatted string, " + e);
				return string.Empty;
			}
		}
	}

	// Dispatch Events

	protected virtual void OnGameOverComplete() { }
	protected virtual void OnItemCountUpdated(ItemDefinition itemDefinition, int amount, string category) { }
	#endregion

	#region Accessors
	public bool Completed
	{
		get
		{
			// With a target of 0, a fresh progress is already completed.
			return Progress >= ProgressTarget;
		}
	}

	public bool Collected
	{
		get
		{
			// Collected needs both the target reached and the name recorded in QuestsCompleted by
			// Collect.
			return Completed && User.Instance.QuestsCompleted.Contains(questDefinitionName);
		}
	}

	public bool Collectable
	{
		get
		{
			return Completed && !Collected;
		}
	}

	public bool NetworkAchievement
	{
		get
		{
			return QuestDefinition.NetworkAchievement;
		}
	}

	public virtual float FractionCompleted
	{
		get
		{
			// Progress 3 of 4 gives 0.75; values past the target clamp to 1.
			return Mathf.Clamp(Progress / ProgressTarget, 0f, 1f);
		}
	}

	public BattleReportBuilder BattleReportBuilder
	{
		get
		{
			if (GameController.gameController != null && GameController.gameController.battleReportBuilder != null)
			{
				return GameController.gameController.battleReportBuilder;
			}
			return null;
		}
	}
	#endregion

	#region QuestProgressController
	public static QuestProgress QuestProgressFromQuestDefinition(QuestDefinition questDefinition)
	{
		if (questDefinition == null)
		{
			return null;
		}
		try
		{
			// The subclass is chosen by the type name stored in the definition. An unknown name,
			// or a type that is not a QuestProgress, throws, is caught below, and the method
			// returns null.
			QuestProgress questProgress = Activator.CreateInstance(Type.GetType(questDefinition.questProgressType)) as QuestProgress;
			questProgress.questDefinitionName = questDefinition.name;
			// Setting Progress through the property runs CheckCompletion and flags a sync, so a
			// quest with a zero target raises QuestFullyProgressed on creation.
			questProgress.Progress = 0;
			return questProgress;
		}
		catch (Exception exception)
		{
			Debug.LogWarning(string.Format("QuestProgress::QuestProgressFromQuestDefinition: Failed to create quest {0}, exception: {1}", questDefinition.name, exception));
			return null;
		}
	}
	#endregion

	#region IComparable
	public int CompareTo(QuestProgress other)
	{
		// Completed progresses sort ahead of uncompleted ones. Ties fall to ascending reward, so a
		// reward of 10 comes before 50. Equal rewards compare as 0, which leaves their order to
		// the sort.
		if (Completed && !other.Completed)
		{
			return -1;
		}
		if (!Completed && other.Completed)
		{
			return 1;
		}
		if (QuestDefinition.rewardAmount != other.QuestDefinition.rewardAmount)
		{
			return QuestDefinition.rewardAmount.CompareTo(other.QuestDefinition.rewardAmount);
		}
		return 0;
	}
	#endregion

	#region Private Definition Accessors
	private GameDifficultyDefinition _gameDifficultyDefinition;
	protected GameDifficultyDefinition GameDifficultyDefinition
	{
		get
		{
			// Each definition accessor resolves by a key from the quest definition. When an entry
			// is missing, the display-name accessors below return empty strings.
			return CollectionUtility.CachedValueForKey(MetaData.Instance.gameDifficultyDefinitions, ref _gameDifficultyDefinition, QuestDefinition.gameDifficultyId);
		}
	}

	private LevelDefinition _levelDefinition;
	protected LevelDefinition LevelDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey(MetaData.Instance.levelDefinitions, ref _levelDefinition, QuestDefinition.levelId);
		}
	}

	private ItemDefinition _itemDefinition;
	protected ItemDefinition ItemDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey(MetaData.Instance.itemDefinitions, ref _itemDefinition, QuestDefinition.itemName);
		}
	}

	private HeroProgress _heroProgress;
	protected HeroProgress HeroProgress
	{
		get
		{
			return CollectionUtility.CachedValueForKey(User.Instance.heroProgresses, ref _heroProgress, QuestDefinition.heroName);
		}
	}

	private HeroDefinition _heroDefinition;
	protected HeroDefinition HeroDefinition
	{
		get
		{
			return CollectionUtility.CachedValueForKey(MetaData.Instance.heroDefinitions, ref _heroDefinition, QuestDefinition.heroName);
		}
	}

	protected AbilityDescriptionDefinition AbilityDescriptionDefinition
	{
		get
		{
			if (HeroDefinition != null)
			{
				return HeroDefinition.ModuleActiveAbilityDescriptionDefinition;
			}
			return null;
		}
	}

	protected string LevelDisplayNameString
	{
		get
		{
			if (LevelDefinition != null)
			{
				return LevelDefinition.displayName;
			}
			return string.Empty;
		}
	}

	protected string GameDifficultyDisplayNameString
	{
		get
		{
			if (GameDifficultyDefinition != null)
			{
				return GameDifficultyDefinition.displayName;
			}
			return string.Empty;
		}
	}

	protected string ItemDisplayName
	{
		get
		{
			if (ItemDefinition != null)
			{
				// The target is passed as an int amount, so 3.7 becomes 3.
				return ItemDefinition.DisplayNameForAmount((int)ProgressTarget);
			}
			return string.Empty;
		}
	}

	protected string ArmorDisplayName
	{
		get
		{
			if (HeroDefinition != null)
			{
				return HeroDefinition.armorDisplayName;
			}
			return string.Empty;
		}
	}

	protected string ModuleDisplayName
	{
		get
		{
			if (HeroDefinition != null)
			{
				return HeroDefinition.moduleDisplayName;
			}
			return string.Empty;
		}
	}

	protected string AbilityDisplayName
	{
		get
		{
			if (AbilityDescriptionDefinition != null)
			{
				return AbilityDescriptionDefinition.displayName;
			}
			return string.Empty;
		}
	}

	protected string Keyword
	{
		get
		{
			return QuestDefinition.enemyKeyword;
		}
	}

	protected string TimeString
	{
		get
		{
			return QuestDefinition.time.ToString();
		}
	}
	#endregion Private Definition Accessors
}
