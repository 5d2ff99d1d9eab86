using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

/// <summary>
/// Runs the battle tutorials of the metadata. A chain starts at its first step when a battle event
/// matches the step's trigger (its keyword among the enemy's keywords, its direction, level and
/// hero where given), unless the chain is already completed (and not repeatable) or its parent
/// chain is not. While a step runs its dialog shows and the static blocks below hold: a step that
/// allows only one side (or no side) freezes the action and takes input from that side alone, and
/// the HUD shows only what the step highlights. An accepted attack input (or the dialog's button)
/// completes the step; its next step starts at once when it has no trigger, else when its trigger
/// comes. A finished chain goes into the battle report.
/// </summary>
public class TutorialController : MonoBehaviorSingleton<TutorialController>
{
	public static bool blockActions;
	public static bool blockAbilities;
	public static bool blockLevelUp;
	/// <summary>
	/// The longest attack range the tutorial allows; no limit unless a tutorial sets one.
	/// </summary>
	public static float maxRange = float.PositiveInfinity;

	private static TutorialDefinition currentStep;

	/// <summary>
	/// The next step of a started chain, waiting for its trigger.
	/// </summary>
	private TutorialDefinition awaitedStep;
	private GameObject stepDialog;
	private HashSet<EnemyController> enemiesOutOfRange = new HashSet<EnemyController>();
	private HashSet<string> nextStepNames;

	public override void Awake()
	{
		base.Awake();
		SceneController.Instance.PreLevelLoad += OnPreLevelLoad;
	}

	private void OnDestroy()
	{
		SceneController.Instance.PreLevelLoad -= OnPreLevelLoad;
		// The static blocks do not outlive the controller that holds the step.
		currentStep = null;
		blockActions = blockAbilities = blockLevelUp = false;
	}

	/// <summary>
	/// Nothing of a battle's tutorial carries over to the next scene.
	/// </summary>
	private void OnPreLevelLoad()
	{
		EndStep();
		awaitedStep = null;
		enemiesOutOfRange.Clear();
	}

	public static bool BlockLeftInput
	{
		get { return currentStep != null && (currentStep.inputsAllowed == TutorialAllowedInputs.right || currentStep.inputsAllowed == TutorialAllowedInputs.none); }
	}

	public static bool BlockRightInput
	{
		get { return currentStep != null && (currentStep.inputsAllowed == TutorialAllowedInputs.left || currentStep.inputsAllowed == TutorialAllowedInputs.none); }
	}

	public static bool BlockHudInput
	{
		get { return currentStep != null; }
	}

	public static bool ShouldHideRangeMeter
	{
		get
		{
			return currentStep != null && currentStep.highlightType != TutorialHighlightType.rangeMeter && currentStep.highlightType != TutorialHighlightType.rangeMeterLeft
				&& currentStep.highlightType != TutorialHighlightType.rangeMeterRight && currentStep.highlightType != TutorialHighlightType.rangeMeterAbility;
		}
	}

	public static bool ShouldHideGoalMeter
	{
		get { return currentStep != null && currentStep.highlightType != TutorialHighlightType.goalMeter; }
	}

	public static bool ShouldHidePlayerHealth
	{
		get { return currentStep != null && !currentStep.healthVisible && currentStep.highlightType != TutorialHighlightType.playerHealth; }
	}

	public static bool ShouldHideTopRightHud
	{
		get { return currentStep != null && currentStep.highlightType != TutorialHighlightType.topRightHud; }
	}

	public static bool ShouldHideTopLeftHud
	{
		get { return currentStep != null && currentStep.highlightType != TutorialHighlightType.comboMeter; }
	}

	/// <summary>
	/// Starts the first step that the event matches: the awaited step of a started chain, else the
	/// first step of a chain. Ignored while a step runs or outside a battle.
	/// </summary>
	public void TriggerHeroTutorials(TutorialTriggerType trigger, List<string> keywords = null, int direction = 0)
	{
		if (currentStep != null || !GameController.InGame)
			return;

		if (awaitedStep != null)
		{
			if (Matches(awaitedStep, trigger, keywords, direction))
				StartStep(awaitedStep);
			return;
		}

		foreach (TutorialDefinition tutorialDefinition in MetaData.Instance.tutorialDefinitions.Values)
		{
			if (!NextStepNames.Contains(tutorialDefinition.name) && Matches(tutorialDefinition, trigger, keywords, direction) && ChainAvailable(tutorialDefinition))
			{
				StartStep(tutorialDefinition);
				return;
			}
		}
	}

	/// <summary>
	/// Completes the running step, if any, and moves the chain on.
	/// </summary>
	public void CompleteStep()
	{
		if (currentStep == null)
			return;

		TutorialDefinition step = currentStep;
		EndStep();

		if (!string.IsNullOrEmpty(step.trackCompleteId))
			RequestQueue.Instance.AddRequest(new TutorialTrackCommand(step.trackCompleteId, false));

		TutorialDefinition nextStep = step.NextStepTutorialDefinition;
		if (nextStep == null)
			GameController.gameController.battleReportBuilder.CompleteTutorialChain(step.chainName, step.saveProgressImmediately);
		else if (nextStep.trigger == TutorialTriggerType.none)
			StartStep(nextStep);
		else
			awaitedStep = nextStep;
	}

	/// <summary>
	/// A new enemy is introduced, and watched until it first comes into the hero's targeting range.
	/// </summary>
	public void EnemyAdded(EnemyController enemyController)
	{
		enemiesOutOfRange.Add(enemyController);
		TriggerHeroTutorials(TutorialTriggerType.enemyIntro, enemyController.enemyDefinition.keywords, -enemyController.Direction);
	}

	public void EnemyRemoved(EnemyController enemyController)
	{
		enemiesOutOfRange.Remove(enemyController);
		if (!enemyController.Alive)
			TriggerHeroTutorials(TutorialTriggerType.enemyDeath, enemyController.enemyDefinition.keywords, -enemyController.Direction);
	}

	/// <summary>
	/// Enemies reaching range while a step runs wait for it to end.
	/// </summary>
	private void FixedUpdate()
	{
		if (!GameController.InGame || currentStep != null)
			return;

		foreach (EnemyController enemyController in new List<EnemyController>(enemiesOutOfRange))
		{
			if (GameController.playerController.InTargetingRange(enemyController))
			{
				enemiesOutOfRange.Remove(enemyController);
				TriggerHeroTutorials(TutorialTriggerType.enemyInRange, enemyController.enemyDefinition.keywords, -enemyController.Direction);
			}
		}
	}

	private bool Matches(TutorialDefinition tutorialDefinition, TutorialTriggerType trigger, List<string> keywords, int direction)
	{
		return tutorialDefinition.trigger == trigger
			&& (string.IsNullOrEmpty(tutorialDefinition.keyword) || (keywords != null && keywords.Contains(tutorialDefinition.keyword)))
			&& (tutorialDefinition.direction == 0 || tutorialDefinition.direction == direction)
			&& (string.IsNullOrEmpty(tutorialDefinition.level) || tutorialDefinition.level == Session.LevelDefinition.id)
			&& (string.IsNullOrEmpty(tutorialDefinition.hero) || tutorialDefinition.hero == User.Instance.CurrentHeroDefinition.name);
	}

	/// <summary>
	/// A chain runs once (unless repeatable), counting chains completed in this battle, and only
	/// after its parent chain.
	/// </summary>
	private bool ChainAvailable(TutorialDefinition tutorialDefinition)
	{
		bool completed = ChainSaved(tutorialDefinition.chainName) || GameController.gameController.battleReportBuilder.completedTutorialChains.Contains(tutorialDefinition.chainName);
		return (tutorialDefinition.repeatable || !completed)
			&& (string.IsNullOrEmpty(tutorialDefinition.parentChainName) || ChainSaved(tutorialDefinition.parentChainName));
	}

	/// <summary>
	/// The user's completed chains may be missing until a first chain is saved.
	/// </summary>
	private bool ChainSaved(string chainName)
	{
		return User.Instance.tutorialsCompleted != null && User.Instance.tutorialsCompleted.Contains(chainName);
	}

	/// <summary>
	/// The names of the steps that follow another step; every other step starts a chain.
	/// </summary>
	private HashSet<string> NextStepNames
	{
		get
		{
			if (nextStepNames == null)
			{
				nextStepNames = new HashSet<string>();
				foreach (TutorialDefinition tutorialDefinition in MetaData.Instance.tutorialDefinitions.Values)
				{
					if (!string.IsNullOrEmpty(tutorialDefinition.nextStepTutorialName))
						nextStepNames.Add(tutorialDefinition.nextStepTutorialName);
				}
			}
			return nextStepNames;
		}
	}

	private void StartStep(TutorialDefinition step)
	{
		currentStep = step;
		awaitedStep = null;
		blockActions = step.inputsAllowed != TutorialAllowedInputs.all;
		blockAbilities = step.highlightType != TutorialHighlightType.rangeMeterAbility;
		blockLevelUp = true;

		if (!string.IsNullOrEmpty(step.trackStartId))
			RequestQueue.Instance.AddRequest(new TutorialTrackCommand(step.trackStartId, true));

		if (!string.IsNullOrEmpty(step.prefabName))
		{
			stepDialog = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(step.prefabName);
			TextMeshProUGUI stepText = stepDialog.GetComponentInChildren<TextMeshProUGUI>();
			if (stepText != null)
				stepText.text = step.text;
			Button button = stepDialog.GetComponentInChildren<Button>();
			if (button != null)
				button.onClick.AddListener(CompleteStep);
		}

		RefreshHud();
	}

	private void EndStep()
	{
		currentStep = null;
		blockActions = false;
		blockAbilities = false;
		blockLevelUp = false;

		if (stepDialog != null)
		{
			Button button = stepDialog.GetComponentInChildren<Button>();
			if (button != null)
				button.onClick.RemoveListener(CompleteStep);
			MonoBehaviorSingleton<GameObjectPool>.Instance.Store(stepDialog);
			stepDialog = null;
		}

		RefreshHud();
	}

	private void RefreshHud()
	{
		if (GameController.InGame)
		{
			GameController.gameController.RefreshAll();
			GameController.gameController.RefreshHudInput();
		}
	}
}
