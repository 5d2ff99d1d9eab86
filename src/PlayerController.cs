/*
 * Runs the player actor. Each fixed tick, FixedUpdate takes one left or right attack from
 * attackQueue, turns the player that way and enters the targeting state. ResolveAttack or
 * ResolveMiss then decide whether the player goes on to the swapping, ultra move or dazed state.
 * Incoming damage drains armour before health and puts the player into the staggering or dead
 * state. Every stat is read from playerValueArray, which armour and module equipment modify, and
 * the attack ranges are recomputed from it every tick and cached. Start must build every state
 * object before calling Reset, because Reset sets State to idlingState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : StateActorController<PlayerState, PlayerController>
{
	public PlayerParticles playerParticles;
	public PlayerSounds playerSounds;
	public PlayerAnimatorInterface animatorInterface;
	public PlayerInput playerInput;

	public PlayerValueArray playerValueArray = new PlayerValueArray();
	/// <summary>
	/// Filled by EnqueueAttack and AutoPlayUpdate. AttemptAttack takes at most one entry from it
	/// per fixed tick, and Reset empties it.
	/// </summary>
	public Queue<Attack> attackQueue = new Queue<Attack>();

	private int _direction;

	/// <summary>
	/// Captured once in Start, so that OnScaleChange works from the original sizes instead of
	/// compounding earlier rescales.
	/// </summary>
	private float initialScale;
	private float initialNonScalingParentScale;

	public GameObject nonScalingParent;
	
	public PlayerWalkingState walkingState;
	public PlayerAttackingState attackingState;
	public PlayerDazedState dazedState;
	public PlayerTargetingState targetingState;
	public PlayerDeadState deadState;	
	public PlayerSwappingState swappingState;
	public PlayerIdlingState idlingState;
	public PlayerLeapState leapState;
	public PlayerThrowingState throwingState;
	public PlayerStaggeringState staggeringState;
	public PlayerUltraMoveState ultraMoveState;
	public PlayerRevivingState revivingState;
	public PlayerLevelingState levelingState;
	
	/// <summary>
	/// Holds the live hit zoom from AddSlowAndShakeIfPossible, so repeated hits do not stack zooms
	/// and RemoveZoomIfPossible can cancel it.
	/// </summary>
	private FloatLerpToken hitWidthToken;
		
	/// <summary>
	/// The obstacle that AttemptAttackAccuracy was last computed against. FindAttemptAttackAccuracy
	/// recomputes the accuracy only when this obstacle changes.
	/// </summary>
	private ActorController attemptAttackObstacle;
	private int currentAttackAnimationIndex;

	public bool needsLevelingUp;
	public bool madeMove;
	
	public bool initialInvulnerability;

	private float autoAttackNextTime;
	private List<Attack> autoAttackList = new List<Attack>();
	private float autoAttackCoolDown = 0.22f;
	public static bool enableAutoPlay = false;

	public delegate void ArmorEvent();
	public event ArmorEvent ArmorChanged = () => {};

	private Color zeroDamageFlashColor = Color.cyan;
	
	public float AttemptAttackAccuracy { get; protected set; }
	public float totalHealthDamage { get; protected set; }
	public int totalHitsTaken { get; protected set; }
	public int totalMisses { get; protected set; }

	/// <summary>
	/// Sets how many attack animations are unlocked at combo zero; PlayAttackAnimation works
	/// through an example.
	/// </summary>
	private int minAttacksAvailable = 2;

	/// <summary>
	/// Cached by CalculateRanges every tick and read back through the range properties.
	/// </summary>
	private float _targetingLength;
	private float _rangeLeewayLength;
	private float _attackRange;
	private float _displayedRange;
	private float _maxPossibleRange;

	/// <summary>
	/// Raw stored value; the ArmorPercent getter clamps it and reports zero when there is no
	/// MaxArmor.
	/// </summary>
	private float _armorPercent = 1f;
	
	public GameObject[] armoredObjects;
	public GameObject[] unarmoredObjects;

	private EffectData hitZoomData = new EffectData(GameController.mediumZoomWidth, 1.6f, 0.2f, 0.2f, 0.05f);
	private EffectData hitTimeScaleData = new EffectData(0.05f, 1.6f, 0.2f, 0.2f, 0.05f);

	private EffectData criticalZoomData = new EffectData(GameController.extremeZoomWidth, 0.5f, 0.1f, 0.2f, -1f);
	private EffectData criticalTimeScaleData = new EffectData(0.1f, 0.5f, 0.1f, 0.2f, -1f);
	
	private ActiveAbility activeAbility;
	private PassiveAbility passiveAbility;
	
	protected override void Start()
	{
		base.Start();
		
		initialScale = transform.localScale.x;
		initialNonScalingParentScale = nonScalingParent.transform.localScale.x;
		
		// Keeps the transform in step with the Scale stat whenever playerValueArray changes it.
		playerValueArray.ScaleChange += OnScaleChange;
		
		animatorInterface = GetComponent<PlayerAnimatorInterface>();

		// states
		walkingState = new PlayerWalkingState(this);
		attackingState = new PlayerAttackingState(this);
		dazedState = new PlayerDazedState(this);
		targetingState = new PlayerTargetingState(this);
		deadState = new PlayerDeadState(this);	
		swappingState = new PlayerSwappingState(this);
		idlingState = new PlayerIdlingState(this);
		leapState = new PlayerLeapState(this);
		throwingState = new PlayerThrowingState(this);
		staggeringState = new PlayerStaggeringState(this);
		ultraMoveState = new PlayerUltraMoveState(this);
		revivingState = new PlayerRevivingState(this);
		levelingState = new PlayerLevelingState(this);
		
		// Reset needs the states above to exist already, because it assigns idlingState.
		Reset();
	}
	
	public override Dictionary<ResetPriority, VoidReset> PrioritizedResetFunctions()
	{
		Dictionary<ResetPriority, VoidReset> resetFunctions = base.PrioritizedResetFunctions();
		
		resetFunctions.Add(ResetPriority.PlayerController, Reset);
		
		return resetFunctions;
	}
	
	public virtual void Reset()
	{
		FlashComponent.ResetToBase();

		needsLevelingUp = false;
		
		hitWidthToken = null;

		playerInput.enabled = true;
		
		Direction = 1;
		State = idlingState;

		attackQueue.Clear();

		totalHealthDamage = 0f;
		totalHitsTaken = 0;

		// Setting this can swap the armoured and unarmoured objects through the ArmorPercent
		// setter before EquipArmor runs below.
		ArmorPercent = 1f;

		totalMisses = 0;

		EquipArmor();
		EquipModule();
		
		// Runs after armour and module stats have been applied, so the cached ranges reflect the
		// equipped playerValueArray.
		CalculateRanges();

		madeMove = false;
		
		initialInvulnerability = false;
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		playerValueArray.Clear();
	}

	protected override void FixedUpdate()
	{
		// A pending level-up takes the whole tick: the base update, range refresh and attack
		// handling wait until the next tick.
		if (needsLevelingUp && !TutorialController.blockLevelUp)
		{
			State = levelingState;
			
			needsLevelingUp = false;
		}
		else
		{
			base.FixedUpdate();

			CalculateRanges();
			
			// Both autoplay input and real queued input are consumed only in states that allow an
			// attack attempt.
			if (State.CanAttemptAttack)
			{
				AutoPlayUpdate();
			
				AttemptAttack();
			}

			UpdateActiveAbility();
			
			// Keeps the player on the z = 0 plane.
			if (CachedPosition.z != 0)
				CachedPosition = new Vector3(CachedPosition.x, CachedPosition.y, 0f);
			
			// Invulnerability from the start of a level lasts until the first accepted input sets
			// madeMove.
			if (initialInvulnerability && madeMove)
				initialInvulnerability = false;
		}
	}
	
	public void AutoPlayUpdate()
	{
		// Autoplay adds an attack only when the queue is empty and the cooldown has passed, so it
		// never builds a backlog.
		if (enableAutoPlay && Time.fixedTime >= autoAttackNextTime)
		{
			if (attackQueue.Count <= 0)
			{
				bool leftProjectile = false;
				bool rightProjectile = false;
				// Marks each side where a projectile not aimed at the player is moving (Direction
				// > 0 means right), and stops once both sides are marked.
				foreach (ProjectileController projectileController in GameController.obstacleMovementController.ProjectileControllers)
				{
					if (!projectileController.targetingPlayer)
					{
						if (projectileController.Direction > 0)
						{
							rightProjectile = true;
						}
						else
						{
							leftProjectile = true;
						}

						if (leftProjectile && rightProjectile)
							break;
					}
				}
				
				List<Attack> autoAttackList = new List<Attack>();
				
				// A side is a candidate only if its nearest obstacle is within targeting range, no
				// such projectile is moving that way, and the tutorial allows that input.
				if (InTargetingRange(GameController.obstacleMovementController.nearestLeftObstacle) && !leftProjectile && !TutorialController.BlockLeftInput)
					autoAttackList.Add(Attack.left);
				if (InTargetingRange(GameController.obstacleMovementController.nearestRightObstacle) && !rightProjectile && !TutorialController.BlockRightInput)
					autoAttackList.Add(Attack.right);

				if (autoAttackList.Count > 0)
				{
					autoAttackList.Shuffle();
					
					attackQueue.Enqueue(autoAttackList[0]);

					// 8/35 is about 0.229 s between autoplay attacks.
					autoAttackNextTime = Time.fixedTime + 8f / 35f;
				}
			}
		}
	}
	
	public bool InAttackRange(ActorController actorController)
	{
		return RangeReachesTarget(actorController);
	}
	
	/// <summary>
	/// The leeway range and the targeting range below both add an extra length to AttackRange; only
	/// the added length differs.
	/// </summary>
	public bool InAttackLeewayRange(ActorController actorController)
	{
		return DistanceReachesTarget(actorController, AttackRange+RangeLeewayLength);
	}
	
	public bool InTargetingRange(ActorController actorController)
	{
		return DistanceReachesTarget(actorController, AttackRange+TargetingLength);
	}
	
	public bool AutoMovementBlocked
	{
		get
		{
			// The order of checks matters: a level that is not running blocks movement, but a won
			// battle unblocks it before GameOn is checked.
			if (!Session.LevelDefinition.running)
				return true;
			
			if (GameController.gameController.battleReportBuilder.Won)
				return false;
			
			if (!GameController.gameController.GameOn)
				return true;
			
			if (GameController.obstacleMovementController.playerAutoMovementBlocked)
				return true;
			
			if (TutorialController.blockActions)
				return true;
			
			return false;
		}
	}
	
    public void EnqueueAttack(Attack attack)
    {
		if (!GameController.gameController.GameOn)
			return;
		
		if (attack == Attack.left && TutorialController.BlockLeftInput)
			return;
		
		if (attack == Attack.right && TutorialController.BlockRightInput)
			return;
		
		// The first input is accepted only when an obstacle is in targeting range on either side;
		// after the first move, any input is queued.
		if (!ObstacleInRange && !madeMove)
			return;
		
		madeMove = true;
        attackQueue.Enqueue(attack);

		TutorialController.Instance.CompleteStep();
    }
	
	public bool ObstacleInRange
	{
		get
		{
			return InTargetingRange(GameController.obstacleMovementController.nearestLeftObstacle)
				|| InTargetingRange(GameController.obstacleMovementController.nearestRightObstacle);
		}
	}
	
	public void AttemptAttack()
	{
		// Takes one attack per call and stops once the player dies or the level goal is met.
		if (attackQueue.Count > 0 && Alive && !GameController.gameController.LevelGoalMet)
        {
			Attack attack = attackQueue.Dequeue();

			// Direction is set first because FindAttemptAttackAccuracy looks for the nearest
			// obstacle in that direction.
			Direction = attack.direction;
			
			FindAttemptAttackAccuracy ();
			
			State = targetingState;
		}
	}
	
	public void FindAttemptAttackAccuracy()
	{
		ActorController newAttemptAttackObstacle = GameController.obstacleMovementController.NearestActiveObstacleInDirection(Direction);
		
		// When the same obstacle is targeted again, the previous accuracy value is kept unchanged.
		if (newAttemptAttackObstacle != attemptAttackObstacle)
		{
			attemptAttackObstacle = newAttemptAttackObstacle;
			if (attemptAttackObstacle != null)
			{
				float obstacleClosestEdgeDistance = Mathf.Abs(attemptAttackObstacle.EdgeInDirection(-Direction) - EdgeInDirection(Direction));
				// ideal distance is obtained from physics parameters measured with obstacles == 0 and killTimeScale == 1
				float idealObstacleClosestEdgeDistance = TargetingLength + AttackRange;
				float distanceError = Mathf.Abs(obstacleClosestEdgeDistance - idealObstacleClosestEdgeDistance);

				// For example, with TargetingLength 1 and AttackRange 2 the ideal distance is 3.
				// An edge gap of 2.4 gives an error of 0.6 and accuracy 0.8, while a gap of 7
				// gives 1 − 4/3, which is clamped to 0.
				AttemptAttackAccuracy = Mathf.Clamp(1f - (distanceError / idealObstacleClosestEdgeDistance), 0f, 1f);
			}
			else
			{
				AttemptAttackAccuracy = 0f;
			}
		}
	}
	
	public void ResolveAttack(ActorController target)
	{
		Damage damage = AttackDamage;

		// In testing with forceUltra set, the player goes straight to the ultra move and skips
		// target resolution and damage.
		if (GameController.gameController.testingMode && GameController.gameController.forceUltra)
		{
			State = ultraMoveState;
			return;
		}

		if (damage.SuperCritical)
		{
			State = ultraMoveState;
		}
		else
		{
			// The animation is chosen before IncrementComboCount, so it uses the combo count from
			// before this hit.
			PlayAttackAnimation();
			
			ResolveAttackResponse response = target.ResolveAttack();

			if (response.dealDamage)
			{
				GameController.gameController.IncrementComboCount();

				GameController.gameController.ReduceAbilityCooldown();

				DealDamage(damage, target);
			}
			
			if (!GameController.obstacleMovementController.Engaged && Random.value < GameConstants.attackTimeSlowFraction)
			{
				// nonscaling, because no user options currently conflicting with this
				EffectData timeScaleEffectData = EffectData.Trapezoid(GameConstants.attackTimeSlowScale, GameConstants.attackTimeSlowDuration, 0.9f);
				
				GameController.gameController.cameraEffectsController.RegisterTimeScaleMultiplier(timeScaleEffectData);
			}
			
			// Unless the target asks to keep its order, the player moves to the swapping state
			// after every normal attack, even when no damage was dealt.
			if (!response.preserveOrder)
			{
				State = swappingState;
			}
		}
	}

	public void ResolveMiss()
	{
		// Dazing and the MISS text happen only when the stats allow miss consequences, but
		// accuracy is reset and the miss event is dispatched either way.
		if (AllowsMissConsequences)
		{
			totalMisses ++;
			
			State = dazedState;
			
			if (ShowMissText)
				Utility.CreateFloatingText(CachedPosition + Vector3.up * PlayerConstants.callOutTextY, "MISS", "CallOutText");
		}

		AttemptAttackAccuracy = 0f;
		
		GameDispatch.Instance.OnPlayerMissed();
	}
	
	public override void DealDamage(Damage damage, ActorController target)
	{
		target.ReceiveDamage(damage, this);

		// Time slow-downs and critical zooms happen only while obstacle movement is not engaged.
		if (!GameController.obstacleMovementController.Engaged)
		{
			if (Random.value < GameConstants.damageTimeSlowFraction)
			{
				// nonscaling, because no user options currently conflicting with this
				EffectData timeScaleEffectData = EffectData.Trapezoid(GameConstants.damageTimeSlowScale, GameConstants.damageTimeSlowDuration, 0.9f);
				
				GameController.gameController.cameraEffectsController.RegisterTimeScaleMultiplier(timeScaleEffectData);
			}
		
			if (damage.Critical)
			{
				GameController.gameController.critAnimatorActivator.Activate();
				
				GameController.gameController.cameraEffectsController.RegisterWidth(criticalZoomData);
				GameController.gameController.cameraEffectsController.RegisterTimeScaleMultiplier(criticalTimeScaleData);
			}
		}
	}
	
	public override void Annihilate(ActorController source)
	{
		// Armour is stripped first so the second hit, of full MaxHealth, lands on health rather
		// than being absorbed. Both are divided by the receive-damage multiplier that ReceiveDamage
		// applies, so they stay full hits.
		ReceiveDamage(new Damage(MaxArmor / ReceiveDamageMultiplier, DamageType.normal), source);
		
		ReceiveDamage(new Damage(MaxHealth / ReceiveDamageMultiplier, DamageType.normal), source);
	}

	public override void ReceiveDamage(Damage damage, ActorController source)
	{
		// In testing mode the hit still counts, flashes and shakes, but its strength is zero.
		if (GameController.gameController.testingMode)
			damage.strength = 0f;
		
		damage.strength *= ReceiveDamageMultiplier;
		
		bool wasAlive = Alive;
		float oldHealthPercent = HealthPercent;

		if (ShowDamageText)
			CombatUtility.DisplayDamageText(this, damage);
		
		GameDispatch.Instance.OnPlayerWasDamagedByActor(source, damage);
		
		totalHitsTaken ++;

		// While any armour remains, the whole hit goes to armour. For example, with MaxArmor 100,
		// armour at 0.3 and a hit of 50, armour drops to 0 and health is untouched.
		if (ArmorPercent > 0f)
		{
			ArmorPercent -= damage.strength / MaxArmor;
			
			ArmorChanged();
		}
		else
		{
			HealthChange(-damage.strength);

			totalHealthDamage += Mathf.Max(0f, damage.strength);
		}

		if (wasAlive && !Alive)
		{
			State = deadState;
		}
		else if (Alive)
		{
			State = staggeringState;
		}

		// A hit that did not lower health, because armour took it or it was zero, flashes cyan
		// instead of the default flash.
		if (HealthPercent >= oldHealthPercent)
			FlashComponent.StartFlash(zeroDamageFlashColor, 0f, 0.25f, 1f);
		else
			FlashComponent.StartFlash();
		
		// Slow-down and shake are registered on every hit; the zoom is added only when none is
		// still running.
		AddSlowAndShakeIfPossible();
	}
	
	public void Revive()
	{
		// Before healing, super-critical damage is dealt to the enemies and the engaged actors are
		// released.
		GameController.gameController.DamageEnemies(DamageSuperCritical(), AttackDamage);
		
		GameController.obstacleMovementController.DisengageActors ();
		
		playerSounds.Revive();
		
		HealthChange(GameController.playerController.MaxHealth);

		ArmorPercent = 1f;
		ArmorChanged();
	}
	
	public void ClampBackToObstacle()
	{
		ActorController obstacleInFront = GameController.obstacleMovementController.NearestActiveObstacleInDirection(Direction);
		
		if (obstacleInFront != null)
			ClampToTargetIfOverlapping(obstacleInFront);
	}
	
	public void ClampBackToDistanceGoal()
	{
		// Applies only when moving right in a segment with a kill goal while progression is
		// blocked. It holds the player back by the enemy spawn distance from the distance goal.
		if (GameController.gameController.ProgressionBlocked && Session.LevelDefinition.HasDistanceGoal && GameController.gameController.CurrentSegment.HasKillGoal && Direction > 0)
		{
			ClampToXIfExceeded(Session.LevelDefinition.distanceGoal - EnemyConstants.Instance.spawnDistance);
		}
	}
	
	public void AddSlowAndShakeIfPossible()
	{
		GameController.gameController.cameraEffectsController.RegisterTimeScaleMultiplier(hitTimeScaleData);
		GameController.gameController.cameraEffectsController.RegisterShakeIntensity(EffectData.gameMediumShake);
		// A new zoom is registered only when no zoom token exists or the previous one has
		// completed.
		if (hitWidthToken == null || hitWidthToken.Completed)
			hitWidthToken = GameController.gameController.cameraEffectsController.RegisterWidth(hitZoomData);
	}
	
	public void RemoveZoomIfPossible()
	{
		if (hitWidthToken != null && !hitWidthToken.Completed)
			GameController.gameController.cameraEffectsController.RemoveWidthToken(hitWidthToken);
	}

	public override int Direction
	{
		get
		{
			return _direction;
		}

		set
		{
			if (_direction != value)
			{
				_direction = value;
			
				// Faces the model along the x axis: Direction 1 rotates to 90° about y, and −1
				// rotates to −90°.
				transform.eulerAngles = new Vector3(0, _direction * 90, 0);
			}
		}
	}

	public bool VulnerableFromDirection(int direction)
	{
		return State != null && State.VulnerableFromDirection(direction);
	}
	
	public bool BlockEnemyActionFromDirection(int direction)
	{
		if (TutorialController.blockActions)
			return true;
		
		if (initialInvulnerability)
			return true;
		
		// With no state yet, enemy actions are not blocked unless the tutorial or initial
		// invulnerability blocks them.
		return State != null ? State.BlockEnemyActionFromDirection(direction) : false;
	}
	
	public override bool CanDespawn()
	{
		return false;
	}
	
	public void PlayAttackAnimation()
	{
		int animationCount = User.Instance.CurrentHeroProgress.AttackAnimationCount;

		// Unlocks one more animation per combo step, up to the hero's count. With
		// minAttacksAvailable 2, a combo of 0 allows 1 animation and a combo of 3 allows 4.
		int newAttackAnimationCount = Mathf.Min(animationCount, GameController.gameController.ComboCount + minAttacksAvailable - 1);

        if (newAttackAnimationCount > 0)
		    currentAttackAnimationIndex = (currentAttackAnimationIndex + Random.Range(1, newAttackAnimationCount)) % newAttackAnimationCount;
		
		if (GameController.gameController.testingMode)
			currentAttackAnimationIndex = GameController.gameController.attackAnimationOverride;

		animatorInterface.Swung(currentAttackAnimationIndex);
		
		// AttackParticleAtIndex returns null for an index without a particle string, so the result
		// is null-checked before use.
		GameObject particle = ParticleController.PlayParticle(AttackParticleAtIndex(currentAttackAnimationIndex), CachedPosition);
		
		if (particle != null)
			particle.transform.localEulerAngles = Vector3.up * 90f * Direction;
	}
	
	private void CalculateRanges()
	{
		_targetingLength = playerValueArray.TargetingLength;
		_rangeLeewayLength = User.Instance.CurrentHeroDefinition.rangeLeewayLength;
		// For example, with baseWidth 20, Depth 2 and a tutorial max of 12, the max range is 9.
		// With TargetingLength 1 the attack range is capped at 8, so a stat of 3 at Scale 2 gives
		// 6 and a displayed range of 6 + 1 + 1 = 8.
		_maxPossibleRange = Mathf.Min((CameraConstants.baseWidth-Depth)/2f, TutorialController.maxRange);
		_attackRange = Mathf.Min(playerValueArray.AttackRange * Scale, MaxPossibleRange - TargetingLength);
		_displayedRange = AttackRange + TargetingLength + Depth/2f;
	}
	
	public float TargetingLength
	{
		get
		{
			return _targetingLength;
		}
	}
	
	public float RangeLeewayLength
	{
		get
		{
			return _rangeLeewayLength;
		}
	}
	
	public override float AttackRange
	{
		get
		{
			return _attackRange;
		}
	}
	
	public float DisplayedRange
	{
		get
		{
			return _displayedRange;
		}
	}
	
	public float MaxPossibleRange
	{
		get
		{
			return _maxPossibleRange;
		}
	}

	public float Armor
	{
		get
		{
			return MaxArmor * ArmorPercent;
		}
	}

	public float HealthAndArmor
	{
		get
		{
			return Health + Armor;
		}
	}

	public float HealthAndArmorPercent
	{
		get
		{
			// The combined fraction of armour and health left, over their combined maximum.
			return HealthAndArmor / (MaxArmor + MaxHealth);
		}
	}

	public float ArmorPercent
	{
		get
		{
			// Reports zero whenever MaxArmor is not positive, whatever is stored.
			return MaxArmor > 0 ? Mathf.Clamp(_armorPercent, 0f, 1f) : 0f;
		}
		
		set
		{
			// Crossing zero in either direction swaps the armour visuals and stats; the comparison
			// uses the old clamped value.
			if (ArmorPercent > 0 && value <= 0)
				UnequipArmor();

			if (ArmorPercent <= 0 && value > 0)
				EquipArmor();

			_armorPercent = Mathf.Clamp(value, 0f, 1f);
		}
	}
	
	public Damage DamageSuperCritical()
	{
		return CombatUtility.PlayerSuperCriticalDamage();
	}

	public bool ShowMissText
	{
		get
		{
			return !GameController.obstacleMovementController.Engaged;
		}
	}

	public bool ShowDamageText
	{
		get
		{
			return !GameController.obstacleMovementController.Engaged;
		}
	}

	public bool AllowsMissConsequences
	{
		get
		{
			return playerValueArray.AllowsMissConsequences;
		}
	}

	public float TargetingSpeed
	{
		get
		{
			return playerValueArray.TargetingSpeed;
		}
	}

	public float WindDownDuration
	{
		get
		{
			return User.Instance.CurrentHeroDefinition.windDownDuration;
		}
	}

	public float DazedDuration
	{
		get
		{
			return playerValueArray.DazedDuration;
		}
	}

	public float ReceiveDamageMultiplier
	{
		get
		{
			return playerValueArray.ReceiveDamageMultiplier;
		}
	}

	public float MaxArmor
	{
		get
		{
			return playerValueArray.MaxArmor;
		}
	}
	
	public float Scale
	{
		get
		{
			return playerValueArray.Scale;
		}
	}
	
	public float StaggerForce
	{
		get
		{
			return playerValueArray.StaggerForce * Scale;
		}
	}

	public float DeflectProjectileChance
	{
		get
		{
			return playerValueArray.DeflectProjectileChance;
		}
	}
	
	public float ReactionTime
	{
		get
		{
			return playerValueArray.ReactionTime;
		}
	}

	public float DeflectedProjectileSpeedMultiplier
	{
		get
		{
			return playerValueArray.DeflectedProjectileSpeedMultiplier;
		}
	}
	
	public void OnScaleChange()
	{
		if (Scale > 0)
		{
			// The nonScalingParent is scaled inversely so its children keep their size. At Scale 2
			// the player is doubled and the parent halved. The Scale > 0 guard avoids dividing by
			// zero.
			transform.localScale = Vector3.one * Scale * initialScale;
			
			nonScalingParent.transform.localScale = Vector3.one * initialNonScalingParentScale / Scale;
			nonScalingParent.transform.localPosition = Vector3.zero;
		}
	}
	
	public override float Strength
	{
		get
		{
			return playerValueArray.Strength;
		}
	}
	
	public override float MoveSpeed
	{
		get
		{
			return playerValueArray.Speed;
		}
	}

	public override float MaxHealth
	{
		get
		{
			return playerValueArray.MaxHealth;
		}
	}
	
	public override Damage AttackDamage
	{
		get
		{
			return CombatUtility.PlayerRandomDamage();
		}
	}

	public override string Type
	{
		get
		{
			return "Player";
		}
	}

	public override float Depth
	{
		get
		{
			return User.Instance.CurrentHeroDefinition.depth * Scale;
		}
	}

	public override float Height
	{
		get
		{
			return User.Instance.CurrentHeroDefinition.height * Scale;
		}
	}

	public override bool CanBlockMovement
	{
		get
		{
			return false;
		}
	}
	
	private void EquipArmor()
	{
		// Unequips first so the object sets are reset. A hero with no armour level is left in the
		// unequipped state.
		UnequipArmor();
		
		if (User.Instance.CurrentHeroProgress.armorLevel <= 0)
			return;

		Utility.SetActive(armoredObjects, true);
		Utility.SetActive(unarmoredObjects, false);
		
		User.Instance.CurrentHeroProgress.ApplyArmorStats(playerValueArray);
	}
	
	private void UnequipArmor()
	{
		Utility.SetActive(armoredObjects, false);
		Utility.SetActive(unarmoredObjects, true);
		
		User.Instance.CurrentHeroProgress.UnapplyArmorStats(playerValueArray);
	}
	
	private string AttackParticleAtIndex(int index)
	{
		if (index < User.Instance.CurrentHeroProgress.AttackParticleStrings.Count && index >= 0)
			return User.Instance.CurrentHeroProgress.AttackParticleStrings[index];
		
		return null;
	}

	public void ReduceAbilityCooldown()
	{
		if (activeAbility == null || activeAbility.active)
			return;
		
		// Each hit that deals damage shortens the cooldown by one, down to zero, except while the
		// ability is running.
		User.Instance.CurrentHeroProgress.moduleAbilityCooldown = Mathf.Max(0, User.Instance.CurrentHeroProgress.moduleAbilityCooldown - 1);
	}
	
	public void UpdateActiveAbility()
	{
		if (activeAbility != null && activeAbility.CanActivate && !TutorialController.blockAbilities && User.Instance.CurrentHeroProgress.moduleAbilityCooldown <= 0)
		{
			// Activating the ability restarts the cooldown from the hero's recharge value.
			User.Instance.CurrentHeroProgress.moduleAbilityCooldown = User.Instance.CurrentHeroDefinition.moduleActiveAbilityRecharge;

			activeAbility.Activate();
			
			TutorialController.Instance.TriggerHeroTutorials(TutorialTriggerType.abilityActivate);
		}
	}
	
	public void EquipModule()
	{
		// Removes the previous stats and ability components before adding any new ones. With a
		// module level of zero, the player is left without a module.
		UnequipModule();

		if (User.Instance.CurrentHeroProgress.moduleLevel > 0)
		{
			User.Instance.CurrentHeroProgress.ApplyModuleStats(playerValueArray);
			
			if (User.Instance.CurrentHeroProgress.ModulePassiveAbilityAvailable)
			{
				passiveAbility = gameObject.AddComponent(User.Instance.CurrentHeroDefinition.modulePassiveAbilityType) as PassiveAbility;
				passiveAbility.playerController = this;
			}

			if (User.Instance.CurrentHeroProgress.ModuleActiveAbilityAvailable)
			{
				activeAbility = gameObject.AddComponent(User.Instance.CurrentHeroDefinition.moduleActiveAbilityType) as ActiveAbility;
				activeAbility.playerController = this;
			}
		}
	}
	
	public void UnequipModule()
	{
		User.Instance.CurrentHeroProgress.UnapplyModuleStats(playerValueArray);
		
		Destroy(activeAbility);
		Destroy(passiveAbility);

		activeAbility = null;
		passiveAbility = null;
	}

	public float ActiveAbilityFill
	{
		get
		{
			if (User.Instance.CurrentHeroProgress.moduleLevel <= 0)
				return 0f;
			
			// Shows recharge progress while the ability is idle and the remaining active time
			// while it is running.
			if (activeAbility == null || !activeAbility.active)
				return 1f - User.Instance.CurrentHeroProgress.ModuleAbilityCooldownPercent;

			return activeAbility.PercentTimeLeft;
		}
	}

	public bool ActiveAbilityActive
	{
		get
		{
			return activeAbility != null && activeAbility.active;
		}
	}
}
