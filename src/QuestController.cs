using System.Collections.Generic;

/// <summary>
/// Keeps the user's quests going: when a user is set it hooks the user's quest progresses to the
/// user's events and fills in the quests that have become available.
/// </summary>
public class QuestController
{
	/// <summary>
	/// Quests that have reached their target, by name, so each is announced once.
	/// </summary>
	public HashSet<string> FreshlyProgressedQuests { get; private set; }

	public static QuestController Instance
	{
		get
		{
			if (Session.questController == null)
			{
				Session.questController = new QuestController();
			}
			return Session.questController;
		}
	}

	private QuestController()
	{
		FreshlyProgressedQuests = new HashSet<string>();
		Session.UserSet += OnUserSet;
	}

	private void OnUserSet()
	{
		if (User.Instance == null)
		{
			return;
		}
		// Quests that arrive already completed were announced before, so they are not again.
		FreshlyProgressedQuests.Clear();
		foreach (QuestProgress questProgress in User.Instance.QuestProgresses.Values)
		{
			if (questProgress.Completed)
			{
				FreshlyProgressedQuests.Add(questProgress.questDefinitionName);
			}
			questProgress.RegisterUserEvents();
		}
		FillQuests();
	}

	/// <summary>
	/// Starts every quest that is available now (QuestDefinition.AvailableQuests) and not yet held.
	/// </summary>
	public void FillQuests()
	{
		foreach (QuestDefinition questDefinition in QuestDefinition.AvailableQuests())
		{
			QuestProgress questProgress = QuestProgress.QuestProgressFromQuestDefinition(questDefinition);
			if (questProgress == null)
			{
				continue;
			}
			User.Instance.QuestProgresses[questDefinition.name] = questProgress;
			questProgress.RegisterUserEvents();
			questProgress.RegisterGameEvents();
		}
	}

	/// <summary>
	/// Queues a SetQuestProgressCommand for each quest whose progress changed since its last sync.
	/// </summary>
	public void SyncQuestsIfRequested()
	{
		foreach (QuestProgress questProgress in User.Instance.QuestProgresses.Values)
		{
			questProgress.SyncIfRequested();
		}
	}
}
