/*
 * Runs one battle scene. Awake publishes the instance through static fields, adds the obstacle
 * mover and takes the hero from the pool. Start builds the three game states and enters the
 * initialize state, which later hands control to the on state and finally to the over state. Kill
 * counts, toss distance and the combo are fed in through public methods, and the level and segment
 * goal properties read them each physics step to advance segments or end the battle. Time scale,
 * experience and combo bonuses come from the static gameSettings, where each contributor sets and
 * later unsets multipliers under its own source key. OnDestroy restores global time values and
 * clears the statics.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameController : StateControlledMonoBehavior<GameState, GameController>
{
	public delegate void ParameterInt(int comboCount);

	public delegate void SegmentChangedDelegate(SegmentDefinition segmentDefinition);

	/// <summary>
	/// When set, LevelGoalMet always reports false, so the battle can only end through the hero's
	/// death.
	/// </summary>
	public bool testingMode;

	public bool forceUltra;

	public string attackParticleOverride;

	public int attackAnimationOverride;

	public static float mediumZoomWidth = 12f;

	public static float extremeZoomWidth = 10f;

	public GameObject goal;

	public GameObject environmentGameObject;

	/// <summary>
	/// Each enumerator holds the running fade for one list of canvas groups, so a new fade can stop
	/// the previous one first.
	/// </summary>
	private IEnumerator hudEnumerator;

	private IEnumerator rangeMeterEnumerator;

	private IEnumerator playerHealthEnumerator;

	private IEnumerator goalMeterEnumerator;

	private IEnumerator topRightHudEnumerator;

	private IEnumerator topLeftHudEnumerator;

	public AnimatorActivator critAnimatorActivator;

	public AnimatorActivator flawlessAnimatorActivator;

	public AnimatorActivator bossApproachingAnimatorActivator;

	public LevelDescriptionController levelDescriptionController;

	public CameraEffectsController cameraEffectsController;

	public ComboCalloutController comboCalloutController;

	public SimpleEffectController heroImageSimpleEffectController;

	public DropTextController dropTextController;

	public AttackCountDownController attackCountDownController;

	public TextMeshProUGUI gameDifficultyText;

	public TextMeshProUGUI timeScaleText;

	public GameObject dropFlyTo;

	public GameObject playerTrackingObjects;

	public GameOnState gameOn;

	public GameOverState gameOver;

	public GameInitializeState gameInitialize;

	/// <summary>
	/// These counters only include enemies accepted by the kill-goal name lists. The segment
	/// counter restarts on each segment change; the level counter does not.
	/// </summary>
	private int levelKillGoalEnemiesKilled;

	private int segmentKillGoalEnemiesKilled;

	public float levelTossDistance;

	/// <summary>
	/// Restarted at zero by GoToNextSegment, unlike levelTossDistance.
	/// </summary>
	private float segmentTossDistance;

	/// <summary>
	/// Position in the level's segment list; GoToNextSegment stops advancing it at the last
	/// segment.
	/// </summary>
	private int currentSegmentIndex;

	/// <summary>
	/// Cached segment definition; set to null on a segment change so CurrentSegment reloads it.
	/// </summary>
	private SegmentDefinition _currentSegment;

	private int _comboCount;

	/// <summary>
	/// Highest combo reached this battle; reset in Start and raised by the ComboCount setter.
	/// </summary>
	public int maxComboCount;

	/// <summary>
	/// Static, so it outlives the scene; Awake and OnDestroy clear it so one battle's multipliers
	/// do not reach the next.
	/// </summary>
	public static GameSettingsValueArray gameSettings = new GameSettingsValueArray();

	/// <summary>
	/// Static so the toggle carries between battles; Start reapplies it to the new scene's
	/// environment object.
	/// </summary>
	private static bool _environmentEnabled = true;

	public BattleReportBuilder battleReportBuilder = new BattleReportBuilder();

	public List<CanvasGroup> hudCanvasGroups = new List<CanvasGroup>();

	public List<CanvasGroup> rangeMeterCanvasGroups = new List<CanvasGroup>();

	public List<CanvasGroup> playerHealthCanvasGroups = new List<CanvasGroup>();

	public List<CanvasGroup> goalMeterCanvasGroups = new List<CanvasGroup>();

	public List<CanvasGroup> interactableCanvasGroups = new List<CanvasGroup>();

	public List<CanvasGroup> topRightCanvasGroups = new List<CanvasGroup>();

	public List<CanvasGroup> topLeftCanvasGroups = new List<CanvasGroup>();

	private float lerpHudDuration = 0.2f;

	/// <summary>
	/// Drops still in flight; while any remain, ReadyToEnd stays false even after game over.
	/// </summary>
	public HashSet<DropController> dropsActive = new HashSet<DropController>();

	/// <summary>
	/// Static handles to the running battle; null outside a battle, which is what InGame tests.
	/// </summary>
	public static GameController gameController;

	public static ObstacleMovementController obstacleMovementController;

	public static PlayerController playerController;

	/// <summary>
	/// Non-null only while the pause dialog is open; it is also the source key of the dialog's zero
	/// time-scale multiplier.
	/// </summary>
	private PauseGameDialogController pauseGameDialogController;

	public Button pauseButton;

	public GameDifficultyDefinition gameDifficultyDefinition { get; protected set; }

	/// <summary>
	/// Starting with an empty delegate lets the event be raised without a null check.
	/// </summary>
	public event SegmentChangedDelegate SegmentDefinitionChanged = delegate
	{
	};

	public event ParameterInt ComboCountSet = delegate
	{
	};

	private void Awake()
	{
		// Published before the rest of setup; InGame and the static EnvironmentEnabled setter read
		// this field.
		gameController = this;
		pauseButton.onClick.AddListener(PauseButtonPressed);
		gameSettings.Clear();
		gameSettings.TimeScaleChange += OnTimeScaleChange;
		cameraEffectsController.Offset = new Vector3(0f, CameraConstants.offsetY);
		cameraEffectsController.DefaultWidth = CameraConstants.baseWidth;
		gameDifficultyDefinition = Session.GameDifficultyDefinition;
		// Unity calls OnEnable after Awake, so Register can subscribe to this controller's events.
		obstacleMovementController = base.gameObject.AddComponent<ObstacleMovementController>();
		playerController = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(User.Instance.CurrentHeroDefinition.prefabName, User.Instance.CurrentHeroDefinition.name, User.Instance.CurrentHeroDefinition.PlayerGameObjectPoolName).GetComponent<PlayerController>();
		// Pause is offered once the unlock level is completed, or when replaying a level already
		// completed.
		bool pauseUnlocked = User.Instance.LevelProgress(PlayerConstants.pauseUnlockLevel).Completed || Session.LevelDefinition.LevelProgress.Completed;
		pauseButton.gameObject.SetActive(pauseUnlocked);
	}

	private void Start()
	{
		// Runs before any game state exists, so ShowHud reads false and the HUD groups start at
		// zero alpha with no fade.
		RefreshAll(animate: false);
		// Assigning the flag to itself runs its setter, which applies the stored on/off value to
		// this scene's environment object.
		EnvironmentEnabled = EnvironmentEnabled;
		battleReportBuilder.StartReport();
		maxComboCount = 0;
		// Built before the first state is entered, because the initialize state later switches the
		// controller to gameOn.
		gameOn = new GameOnState(this);
		gameOver = new GameOverState(this);
		gameInitialize = new GameInitializeState(this);
		foreach (QuestProgress questProgress in User.Instance.questProgresses.Values)
		{
			questProgress.RegisterGameEvents();
		}
		base.State = gameInitialize;
		// Must follow setting State, since UpdateTimeScaleMultiplier reads State.GameOver without
		// the null check the GameOver property has.
		UpdateTimeScaleMultiplier();
		MonoBehaviorSingleton<RequestQueue>.Instance.blockConnectionError = true;
	}

	public static bool InGame => gameController != null;

	/// <summary>
	/// Two separate multipliers feed the time scale: the current segment's speed modifier keyed by
	/// this controller and the user's own multiplier keyed by the user object. After game over both
	/// are removed, leaving other sources such as the pause dialog. Reading CurrentSegment here can
	/// load the segment and raise SegmentDefinitionChanged.
	/// </summary>
	public void UpdateTimeScaleMultiplier()
	{
		if (State.GameOver)
		{
			gameSettings.UnsetSource(this);
			gameSettings.UnsetSource(User.Instance);
		}
		else
		{
			gameSettings.SetMultiplier(GameSetting.TimeScale, CurrentSegment.speedModifier, this);
			gameSettings.SetMultiplier(GameSetting.TimeScale, User.Instance.TimeScaleMultiplier, User.Instance);
		}
	}

	private void OnEnable()
	{
		Register();
	}

	private void OnDisable()
	{
		Unregister();
	}

	/// <summary>
	/// Undoes the battle's global changes: time scale and fixed step return to defaults, quest
	/// listeners detach, the statics are nulled so InGame turns false, and the connection-error
	/// block is lifted.
	/// </summary>
	private void OnDestroy()
	{
		Unregister();
		StopAllCoroutines();
		// Needed because OnTimeScaleChange writes Unity's global time values, which would
		// otherwise stay slowed or paused after the battle.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = UnityConstants.fixedDeltaTime;
		foreach (QuestProgress questProgress in User.Instance.questProgresses.Values)
		{
			questProgress.UnregisterGameEvents();
		}
		playerController.playerValueArray.UnsetSource(this);
		playerController = null;
		obstacleMovementController = null;
		gameSettings.Clear();
		gameController = null;
		MonoBehaviorSingleton<RequestQueue>.Instance.blockConnectionError = false;
	}

	private void Register()
	{
		// Unsubscribing first keeps handlers from being attached twice if OnEnable runs again.
		Unregister();
		Singleton<GameDispatch>.Instance.LevelChanged += OnLevelChanged;
		Singleton<GameDispatch>.Instance.ObstacleSpawned += OnObstacleSpawned;
		obstacleMovementController.AddedEnemyController += OnAddedEnemyController;
		obstacleMovementController.RemovedEnemyController += OnRemovedEnemyController;
	}

	private void Unregister()
	{
		Singleton<GameDispatch>.Instance.LevelChanged -= OnLevelChanged;
		Singleton<GameDispatch>.Instance.ObstacleSpawned -= OnObstacleSpawned;
		obstacleMovementController.AddedEnemyController -= OnAddedEnemyController;
		obstacleMovementController.RemovedEnemyController -= OnRemovedEnemyController;
	}

	private void OnObstacleSpawned(ActorController actorController)
	{
		// Only boss enemies raise the approaching banner; any other spawned actor is ignored.
		if (actorController is EnemyController)
		{
			EnemyController enemyController = actorController as EnemyController;
			if (enemyController.Boss)
			{
				bossApproachingAnimatorActivator.Activate();
			}
		}
	}

	public void IncrementEnemyKilled(EnemyController enemy)
	{
		// Every kill reaches the battle report, while each goal counter rises only for enemies its
		// name list accepts.
		battleReportBuilder.report.enemiesKilled++;
		if (LevelKillGoalEnemy(enemy))
		{
			levelKillGoalEnemiesKilled++;
		}
		if (SegmentKillGoalEnemy(enemy))
		{
			segmentKillGoalEnemiesKilled++;
		}
	}

	public void IncreaseTossDistance(float tossDistance)
	{
		levelTossDistance += tossDistance;
		segmentTossDistance += tossDistance;
	}

	public void IncreaseExperience(int experienceAwarded)
	{
		// Scaled and rounded before it is both granted and reported, so the report matches the
		// amount gained. For example, 15 with a multiplier of 1.5 gives 22.5, which Mathf.Round
		// makes 22 because halves round to the even number.
		experienceAwarded = (int)Mathf.Round(experienceAwarded * gameSettings[GameSetting.ExperienceMultiplier]);
		User.Instance.CurrentHeroProgress.GainExperience(experienceAwarded);
		battleReportBuilder.report.experience += experienceAwarded;
	}

	public void ReduceAbilityCooldown()
	{
		playerController.ReduceAbilityCooldown();
	}

	private void OnLevelChanged(HeroProgress heroProgress)
	{
		// Raised when the hero gains a level; the player is flagged to level up and the level-up
		// reward is added to the report.
		playerController.needsLevelingUp = true;
		battleReportBuilder.AddNeutralItemDefinition(CurrencyConstants.Instance.LevelUpItemDefinition, CurrencyConstants.Instance.levelUpItemAmount);
	}

	public bool LevelKillGoalEnemy(EnemyController enemy)
	{
		// A null name list means every enemy counts toward the level's kill goal.
		if (Session.LevelDefinition.killGoalEnemyNames != null)
		{
			return Session.LevelDefinition.killGoalEnemyNames.Contains(enemy.enemyDefinition.name);
		}
		return true;
	}

	public bool SegmentKillGoalEnemy(EnemyController enemy)
	{
		if (CurrentSegment.killGoalEnemyNames != null)
		{
			return CurrentSegment.killGoalEnemyNames.Contains(enemy.enemyDefinition.name);
		}
		return true;
	}

	/// <summary>
	/// Does nothing on the last segment. Otherwise the segment counters and cached definition are
	/// cleared, so the CurrentSegment read inside UpdateTimeScaleMultiplier loads the new segment,
	/// raises SegmentDefinitionChanged and applies its speed modifier. The combo is not reset.
	/// </summary>
	public void GoToNextSegment()
	{
		if (!OnLastSegment)
		{
			segmentKillGoalEnemiesKilled = 0;
			segmentTossDistance = 0f;
			currentSegmentIndex++;
			_currentSegment = null;
			obstacleMovementController.enemySpawningController.ResetIndices();
			UpdateTimeScaleMultiplier();
		}
	}

	/// <summary>
	/// Conditions are checked in order and the first unmet one returns false; goals the level lacks
	/// are skipped. Distance is the player's x position, and the combo goal uses the current combo,
	/// not the best one.
	/// </summary>
	public bool LevelGoalMet
	{
		get
		{
			if (testingMode)
			{
				return false;
			}
			// An unmet segment that blocks progression holds the level open even when every level
			// goal is reached.
			if (ProgressionBlocked)
			{
				return false;
			}
			if (Session.LevelDefinition.HasDistanceGoal && playerController.CachedPosition.x < Session.LevelDefinition.distanceGoal)
			{
				return false;
			}
			if (Session.LevelDefinition.HasKillGoal && levelKillGoalEnemiesKilled < Session.LevelDefinition.killGoal)
			{
				return false;
			}
			if (Session.LevelDefinition.HasComboGoal && ComboCount < Session.LevelDefinition.comboGoal)
			{
				return false;
			}
			if (Session.LevelDefinition.HasTossGoal && levelTossDistance < Session.LevelDefinition.tossGoal)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Kill and toss counts here restart at zero on each segment, but distance is still the
	/// player's absolute x position.
	/// </summary>
	public bool SegmentGoalMet
	{
		get
		{
			if (CurrentSegment.HasDistanceGoal && playerController.CachedPosition.x < CurrentSegment.distanceGoal)
			{
				return false;
			}
			if (CurrentSegment.HasKillGoal && segmentKillGoalEnemiesKilled < CurrentSegment.killGoal)
			{
				return false;
			}
			if (CurrentSegment.HasComboGoal && ComboCount < CurrentSegment.comboGoal)
			{
				return false;
			}
			if (CurrentSegment.HasTossGoal && segmentTossDistance < CurrentSegment.tossGoal)
			{
				return false;
			}
			return true;
		}
	}

	private void OnAddedEnemyController(EnemyController enemyController)
	{
		// Each new enemy's stats are scaled by the difficulty, keyed by this controller so
		// OnRemovedEnemyController strips them all with one UnsetSource call. With no difficulty
		// definition, enemies keep their base stats.
		if (gameDifficultyDefinition != null)
		{
			enemyController.enemyValueArray.SetMultiplier(EnemyStat.MaxHealth, gameDifficultyDefinition.maxHealthMultiplier, this);
			enemyController.enemyValueArray.SetMultiplier(EnemyStat.Speed, gameDifficultyDefinition.moveSpeedMultiplier, this);
			enemyController.enemyValueArray.SetMultiplier(EnemyStat.Strength, gameDifficultyDefinition.strengthMultiplier, this);
			enemyController.enemyValueArray.SetMultiplier(EnemyStat.WindDownDuration, gameDifficultyDefinition.windDownMultiplier, this);
			enemyController.enemyValueArray.SetMultiplier(EnemyStat.WindUpDuration, gameDifficultyDefinition.windUpMultiplier, this);
		}
	}

	private void OnRemovedEnemyController(EnemyController enemyController)
	{
		enemyController.enemyValueArray.UnsetSource(this);
	}

	public int KillGoalEnemiesKilled => levelKillGoalEnemiesKilled;

	public string CurrentSegmentId => Session.LevelDefinition.segments[currentSegmentIndex % Session.LevelDefinition.segments.Count];

	/// <summary>
	/// With three segments this holds once the index reaches 2; a single-segment level starts on
	/// its last segment.
	/// </summary>
	public bool OnLastSegment => currentSegmentIndex >= Session.LevelDefinition.segments.Count - 1;

	public bool GameOver
	{
		get
		{
			// False before Start sets the first state.
			if (State != null)
			{
				return State.GameOver;
			}
			return false;
		}
	}

	public bool GameOn
	{
		get
		{
			if (State != null)
			{
				return State.GameOn;
			}
			return false;
		}
	}

	public bool ShowHud
	{
		get
		{
			// Hidden while the player is dead, during an engagement, and once the battle is over
			// with no drops left; otherwise the current state decides.
			if (!playerController.Alive)
			{
				return false;
			}
			if (obstacleMovementController.Engaged)
			{
				return false;
			}
			if (ReadyToEnd)
			{
				return false;
			}
			if (State != null)
			{
				return State.ShowHud;
			}
			return false;
		}
	}

	public bool ProgressionBlocked => !SegmentGoalMet && CurrentSegment.blocksProgression;

	public SegmentDefinition CurrentSegment
	{
		get
		{
			// Loaded lazily by id and cached, so the change event fires on the first read after
			// Start and after each segment change, not when the index moves.
			if (_currentSegment == null)
			{
				_currentSegment = MetaData.Instance.segmentDefinitions.ValueForKey(CurrentSegmentId);
				this.SegmentDefinitionChanged(_currentSegment);
			}
			return _currentSegment;
		}
	}

	public void IncrementComboCount()
	{
		// Ignored after game over. Each call adds 1, and with probability ComboBonusFraction a
		// bonus as well; the float range is widened by 1 and truncated so the bonus can reach
		// ComboBonusMax. For min 1 and max 3, a roll of 3.7 adds 3.
		if (!GameOver)
		{
			int comboIncrease = 1;
			if (UnityEngine.Random.value < gameSettings[GameSetting.ComboBonusFraction])
			{
				comboIncrease += (int)UnityEngine.Random.Range(gameSettings[GameSetting.ComboBonusMin], gameSettings[GameSetting.ComboBonusMax] + 1f);
			}
			ComboCount += comboIncrease;
		}
	}

	public void ResetComboCount()
	{
		// Keeps a fraction of the combo instead of zeroing it: with retention 0.25, a combo of 10
		// gives 2.5, which rounds to 2. The setter then shrinks the speed and stagger bonuses to
		// match.
		ComboCount = (int)Mathf.Round(gameSettings[GameSetting.ComboRetentionMultiplier] * ComboCount);
	}

	private void OnTimeScaleChange()
	{
		Time.timeScale = gameSettings.TimeScale;
		// Scaling the fixed step with the time scale keeps the number of physics steps per real
		// second unchanged; at half speed each step covers half as much game time.
		Time.fixedDeltaTime = gameSettings.TimeScale * UnityConstants.fixedDeltaTime;
	}

	public void PauseDialogDismiss()
	{
		UnsetPauseGameDialog();
	}

	/// <summary>
	/// Pauses through a zero time-scale multiplier keyed by the dialog and disables the button and
	/// player input; PauseDialogDismiss undoes each of these.
	/// </summary>
	private void PauseButtonPressed()
	{
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.gamePause);
		pauseButton.interactable = false;
		pauseGameDialogController = DialogController.Get<PauseGameDialogController>();
		pauseGameDialogController.Show();
		gameSettings.SetMultiplier(GameSetting.TimeScale, 0f, pauseGameDialogController);
		playerController.playerInput.enabled = false;
	}

	private void UnsetPauseGameDialog()
	{
		pauseButton.interactable = true;
		// Runs before the field is cleared, because the dialog is the key whose multiplier is
		// removed.
		gameSettings.UnsetSource(pauseGameDialogController);
		pauseGameDialogController = null;
		playerController.playerInput.enabled = true;
	}

	/// <summary>
	/// Hits every living obstacle, or only those with the given direction when it is non-zero, with
	/// bosses taking damageToBoss; projectiles are removed instead of damaged. The obstacles are
	/// copied to an array, so the loop is unaffected if removals or deaths change the collection.
	/// </summary>
	public void DamageEnemies(Damage damage, Damage damageToBoss, int direction = 0)
	{
		damage.dontEngage = true;
		damageToBoss.dontEngage = true;
		ActorController[] obstacles = obstacleMovementController.Obstacles.ToArray();
		for (int i = 0; i < obstacles.Length; i++)
		{
			ActorController actorController = obstacles[i];
			if (direction != 0 && actorController.Direction != direction)
			{
				continue;
			}
			if (actorController is ProjectileController)
			{
				((ProjectileController)actorController).Remove();
			}
			else if (actorController.Alive)
			{
				if (actorController is EnemyController && ((EnemyController)actorController).Boss)
				{
					playerController.DealDamage(damageToBoss, actorController);
				}
				else
				{
					playerController.DealDamage(damage, actorController);
				}
			}
		}
	}

	public int ComboCount
	{
		get
		{
			return _comboCount;
		}
		set
		{
			_comboCount = value;
			if (_comboCount > maxComboCount)
			{
				maxComboCount = _comboCount;
			}
			int comboCountForHalfMaxSpeed = User.Instance.CurrentHeroDefinition.comboCountForHalfMaxSpeed;
			float comboMaxExtraSpeed = User.Instance.CurrentHeroDefinition.comboMaxExtraSpeed;
			// Both bonuses follow max * c / (c + h), where c is the combo and h the hero's
			// half-max count: zero at combo 0, half the maximum at c = h, and approaching the
			// maximum as the combo grows. With h = 10 and a max extra speed of 2, combo 10 gives 1
			// and combo 100 about 1.82. Each new value replaces the previous adder under this
			// source.
			float speedAdder = (1f - (float)comboCountForHalfMaxSpeed / ((float)_comboCount + (float)comboCountForHalfMaxSpeed)) * comboMaxExtraSpeed;
			playerController.playerValueArray.SetAdder(PlayerStat.Speed, speedAdder, this);
			int comboCountForHalfMaxStagger = User.Instance.CurrentHeroDefinition.comboCountForHalfMaxStagger;
			float comboMaxExtraStagger = User.Instance.CurrentHeroDefinition.comboMaxExtraStagger;
			float staggerAdder = (1f - (float)comboCountForHalfMaxStagger / ((float)_comboCount + (float)comboCountForHalfMaxStagger)) * comboMaxExtraStagger;
			playerController.playerValueArray.SetAdder(PlayerStat.StaggerForce, staggerAdder, this);
			// Callouts fire only when the combo lands exactly on a defined count, so a bonus jump
			// past that count triggers nothing.
			if (MetaData.Instance.comboCalloutDefinitions.ContainsKey(ComboCount))
			{
				comboCalloutController.TriggerWithComboCalloutDefinition(MetaData.Instance.comboCalloutDefinitions[ComboCount]);
			}
			this.ComboCountSet(_comboCount);
			Singleton<GameDispatch>.Instance.OnPlayerComboChanged(_comboCount);
		}
	}

	public bool ReadyToEnd
	{
		get
		{
			// A null set counts as empty, so the result is then just GameOver.
			if (dropsActive == null || dropsActive.Count == 0)
			{
				return GameOver;
			}
			return false;
		}
	}

	public void RefreshHud(bool animate = true)
	{
		SetCanvasGroupsVisible(hudCanvasGroups, ShowHud, animate, ref hudEnumerator);
		RefreshRangeMeter();
		RefreshPlayerHealth();
	}

	public void RefreshHudInput()
	{
		foreach (CanvasGroup interactableCanvasGroup in interactableCanvasGroups)
		{
			// Input is allowed only while the game is on, the player is alive and no tutorial
			// blocks HUD input; alpha is left unchanged.
			interactableCanvasGroup.interactable = GameOn && playerController.Alive && !TutorialController.BlockHudInput;
		}
	}

	public void RefreshTopRightHud(bool animate = true)
	{
		bool visible = !TutorialController.ShouldHideTopRightHud;
		SetCanvasGroupsVisible(topRightCanvasGroups, visible, animate, ref topRightHudEnumerator);
	}

	public void RefreshTopLeftHud(bool animate = true)
	{
		bool visible = !TutorialController.ShouldHideTopLeftHud;
		SetCanvasGroupsVisible(topLeftCanvasGroups, visible, animate, ref topLeftHudEnumerator);
	}

	public void RefreshGoalMeter(bool animate = true)
	{
		// The goal meter is hidden while the attack countdown is active.
		bool visible = !TutorialController.ShouldHideGoalMeter && !attackCountDownController.active;
		SetCanvasGroupsVisible(goalMeterCanvasGroups, visible, animate, ref goalMeterEnumerator);
	}

	public void RefreshPlayerHealth(bool animate = true)
	{
		// Health stays visible during an engagement, although ShowHud is false then.
		bool visible = !TutorialController.ShouldHidePlayerHealth && (ShowHud || obstacleMovementController.Engaged);
		SetCanvasGroupsVisible(playerHealthCanvasGroups, visible, animate, ref playerHealthEnumerator);
	}

	public void RefreshRangeMeter(bool animate = true)
	{
		bool visible = !TutorialController.ShouldHideRangeMeter && ShowHud && playerController.State.CanAttemptAttack;
		SetCanvasGroupsVisible(rangeMeterCanvasGroups, visible, animate, ref rangeMeterEnumerator);
	}

	public void RefreshComboMeter(bool animate = true)
	{
		// Found by a scene search on each call, not through a stored reference.
		UnityEngine.Object.FindObjectOfType<ComboMeterController>().Refresh();
	}

	public void RefreshAll(bool animate = true)
	{
		RefreshHud(animate);
		RefreshRangeMeter(animate);
		RefreshComboMeter(animate);
		RefreshPlayerHealth(animate);
		RefreshGoalMeter(animate);
		RefreshTopRightHud(animate);
		RefreshTopLeftHud(animate);
	}

	public void SetCanvasGroupsVisible(List<CanvasGroup> canvasGroups, bool visible, bool lerp, ref IEnumerator enumerator)
	{
		float alpha = 0f;
		if (visible)
		{
			alpha = 1f;
		}
		SetCanvasGroupsAlpha(canvasGroups, alpha, lerp, ref enumerator);
	}

	/// <summary>
	/// Stops the fade already running for this group list before changing it, so two fades never
	/// fight over the same groups; the ref parameter lets the caller's field track the new
	/// coroutine. Without lerp the alpha is set at once.
	/// </summary>
	public void SetCanvasGroupsAlpha(List<CanvasGroup> canvasGroups, float alpha, bool lerp, ref IEnumerator enumerator)
	{
		StopCoroutine(enumerator);
		if (lerp)
		{
			enumerator = SetCanvasGroupsAlphaEnumerator(canvasGroups, alpha);
			StartCoroutine(enumerator);
		}
		else
		{
			SetCanvasGroupsAlpha(canvasGroups, alpha);
		}
	}

	private void SetCanvasGroupsAlpha(List<CanvasGroup> canvasGroups, float alpha)
	{
		foreach (CanvasGroup canvasGroup in canvasGroups)
		{
			canvasGroup.alpha = alpha;
		}
	}

	/// <summary>
	/// Fades from the first group's current alpha and applies it to all groups. Time.time follows
	/// the time scale, so a fade does not advance while time is stopped. Mathf.Lerp clamps
	/// progress, so an overshooting last step still lands exactly on the target; with the default
	/// 0.2 seconds, alpha is halfway after 0.1 seconds.
	/// </summary>
	private IEnumerator SetCanvasGroupsAlphaEnumerator(List<CanvasGroup> canvasGroups, float targetAlpha)
	{
		float initialAlpha = canvasGroups[0].alpha;
		float startTime = Time.time;
		float progress = 0f;
		while (progress < 1f)
		{
			progress = (Time.time - startTime) / lerpHudDuration;
			SetCanvasGroupsAlpha(canvasGroups, Mathf.Lerp(initialAlpha, targetAlpha, progress));
			yield return null;
		}
	}

	public static bool EnvironmentEnabled
	{
		get
		{
			return _environmentEnabled;
		}
		// With no battle running, only the value is stored; Start applies it later.
		set
		{
			_environmentEnabled = value;
			if (gameController != null && gameController.environmentGameObject != null)
			{
				gameController.environmentGameObject.SetActive(_environmentEnabled);
			}
		}
	}

	public static void ToggleEnvironmentEnabled()
	{
		EnvironmentEnabled = !EnvironmentEnabled;
	}

	/// <summary>
	/// Viewport width of one world unit at depth z, taken as the viewport x difference between
	/// world x 1 and x 0 on the main camera; depth matters for a perspective camera.
	/// </summary>
	public static float WorldToViewPortUnitX(float z)
	{
		return Camera.main.WorldToViewportPoint(new Vector3(1f, 0f, z)).x - Camera.main.WorldToViewportPoint(new Vector3(0f, 0f, z)).x;
	}

	/// <summary>
	/// Same measure along y, for one world unit of height.
	/// </summary>
	public static float WorldToViewPortUnitY(float z)
	{
		return Camera.main.WorldToViewportPoint(new Vector3(0f, 1f, z)).y - Camera.main.WorldToViewportPoint(new Vector3(0f, 0f, z)).y;
	}
}
