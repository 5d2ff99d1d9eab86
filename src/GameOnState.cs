/// <summary>
/// Runs the live battle. Enter starts the level music, falling back to the default track with a
/// warning, exposes the battle report to the session, fires start tutorials and shows the HUD. Each
/// physics step adds real elapsed time to the battle duration, advances a segment whose goal is
/// met, and ends the battle when the level goal is met or the dead hero cannot be revived. The
/// revive dialog reports through two callbacks, and the Reviving flag holds off both end checks
/// until one of them runs.
/// </summary>
public class GameOnState : GameState
{
	private int revives;

	public override bool GameOn => true;

	public override bool ShowHud => true;

	private bool Reviving { get; set; }

	public GameOnState(GameController controller)
		: base(controller)
	{
		stateName = "Game On";
		revives = 0;
		Reviving = false;
	}

	public override void Enter()
	{
		if (MonoBehaviorSingleton<SoundController>.Instance.ClipAvailable(Session.LevelDefinition.music))
		{
			MonoBehaviorSingleton<SoundController>.Instance.PlayMusic(Session.LevelDefinition.music);
		}
		else
		{
			MonoBehaviorSingleton<SoundController>.Instance.PlayMusicAudioClip(Session.Sounds.defaultLevelMusic);
			UnityEngine.Debug.LogWarningFormat("Could not play level music {0}. Playing default music instead", Session.LevelDefinition.music);
		}
		Session.mostRecentBattleReport = controller.battleReportBuilder;
		MonoBehaviorSingleton<TutorialController>.Instance.TriggerHeroTutorials(TutorialTriggerType.gameStart);
		if (User.Instance.CurrentHeroProgress.ModuleActiveAbilityAvailable)
		{
			MonoBehaviorSingleton<TutorialController>.Instance.TriggerHeroTutorials(TutorialTriggerType.abilityAvailable);
		}
		controller.RefreshHud();
		controller.RefreshHudInput();
	}

	public override void FixedUpdate()
	{
		if (TutorialController.blockActions)
		{
			return;
		}
		if (UnityEngine.Time.timeScale > 0f)
		{
			// Dividing by the time scale turns the scaled fixed step back into real seconds;
			// because the controller scales the step with the time scale, this adds
			// UnityConstants.fixedDeltaTime per step. Skipped while paused, which avoids dividing
			// by zero.
			controller.battleReportBuilder.AddToBattleDuration(UnityEngine.Time.fixedDeltaTime / UnityEngine.Time.timeScale);
		}
		// At most one segment is advanced per physics step.
		if (controller.SegmentGoalMet && !controller.OnLastSegment)
		{
			controller.GoToNextSegment();
		}
		// While the revive dialog is open, neither path can end the battle. A level goal met in
		// the same step as the hero's death ends it without a revive.
		if (!Reviving && controller.LevelGoalMet)
		{
			controller.State = controller.gameOver;
		}
		else if (!Reviving && !GameController.playerController.Alive)
		{
			if (CanAttemptRevive)
			{
				TriggerReviveDialog();
			}
			else
			{
				controller.State = controller.gameOver;
			}
		}
	}

	private void TriggerReviveDialog()
	{
		Reviving = true;
		DialogController.Get<ReviveDialogController>().ShowWithDelegatesAndDelay(OnReviveSuccess, OnReviveFail, 2f);
	}

	private void OnReviveSuccess()
	{
		Reviving = false;
		// The count carries across deaths, so each revive uses up one of
		// ReviveConstants.revivesAllowed.
		revives++;
		controller.battleReportBuilder.report.revives = revives;
		GameController.playerController.State = GameController.playerController.revivingState;
	}

	private void OnReviveFail()
	{
		Reviving = false;
		controller.State = controller.gameOver;
	}

	private bool CanAttemptRevive
	{
		get
		{
			// A required level name that is not found only logs a warning and is then ignored; a
			// required level that exists but is locked on every difficulty forbids revives.
			LevelDefinition requiredLevelDefinition = MetaData.Instance.levelDefinitions.ValueForKey(ReviveConstants.requiredLevelName);
			if (ReviveConstants.requiredLevelName != null && requiredLevelDefinition == null)
			{
				UnityEngine.Debug.LogWarningFormat("GameOnState: Revive player attempt. Cannot find required level name {0}", ReviveConstants.requiredLevelName);
			}
			if (ReviveConstants.requiredLevelName != null && requiredLevelDefinition != null && !requiredLevelDefinition.UnlockedForAnyDifficulty)
			{
				return false;
			}
			return revives < ReviveConstants.revivesAllowed;
		}
	}
}
