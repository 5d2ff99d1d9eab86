using UnityEngine;

/// <summary>
/// An enemy on the battle line. It walks towards the hero from its side, stops at its attack
/// range, winds up and strikes (or shoots its projectile), winds down, and is knocked back when
/// hit. Once its health is gone it is counted, drops the level's items, and is removed after a
/// short fall. Its timers run on its own clock, so its time scale (a freeze) slows all of them.
/// </summary>
public class EnemyController : ActorController
{
	public EnemyDefinition enemyDefinition;
	public EnemyValueArray enemyValueArray = new EnemyValueArray();

	private int direction;
	private Animator animator;

	private float localTime;
	/// <summary>
	/// The local time the wound-up strike lands; 0 while not winding up.
	/// </summary>
	private float strikeTime;
	/// <summary>
	/// The local time before which no new attack starts (winding down, staggered).
	/// </summary>
	private float readyTime;

	private float removeTime;
	private float deathDuration = 1f;
	private float tossSpeed;

	protected override void Awake()
	{
		base.Awake();
		animator = GetComponent<Animator>();
		AddOrGetUniqueComponent<DistanceDespawn>();
	}

	/// <summary>
	/// Readies a new or pooled enemy of this definition, moving in the given direction.
	/// </summary>
	public void Spawn(EnemyDefinition enemyDefinition, int direction)
	{
		this.enemyDefinition = enemyDefinition;
		enemyValueArray.Clear();
		enemyValueArray.enemyDefinition = enemyDefinition;
		Direction = direction;
		transform.localScale = Vector3.one * Scale;
		RestoreHealth();
		localTime = 0f;
		strikeTime = 0f;
		readyTime = 0f;
		tossSpeed = 0f;
		FlashComponent.baseColor = Color.black;
		FlashComponent.baseFlashAmount = 0f;
		FlashComponent.ResetToBase();
		animator.SetBool("isDead", false);
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		if (!Alive)
		{
			// A tossed body flies until it is removed.
			CachedPosition += Vector3.right * tossSpeed * Time.fixedDeltaTime;
			if (Time.fixedTime >= removeTime)
				Remove();
			return;
		}

		if (TutorialController.blockActions || !GameController.gameController.GameOn)
			return;

		localTime += Time.fixedDeltaTime * TimeScale;
		PlayerController playerController = GameController.playerController;

		if (strikeTime > 0f)
		{
			if (localTime >= strikeTime)
				Strike(playerController);
			return;
		}

		if (localTime < readyTime)
			return;

		if (RangeReachesTarget(playerController))
		{
			animator.SetBool("isMoving", false);
			if (playerController.Alive && GameController.obstacleMovementController.CanAttackPlayer(this) && !playerController.BlockEnemyActionFromDirection(-Direction))
			{
				strikeTime = localTime + enemyValueArray.WindUpDuration;
				animator.SetTrigger("Attack");
			}
			return;
		}

		if (SidePaused)
			return;

		animator.SetBool("isMoving", true);
		CachedPosition += Vector3.right * Direction * MoveSpeed * Time.fixedDeltaTime;

		// Queues behind the obstacle ahead, and stops where the hero is just in range.
		ActorController obstacleAhead = GameController.obstacleMovementController.NextObstacleInMyDirection(this);
		if (obstacleAhead != null && obstacleAhead.CanBlockMovement && obstacleAhead.Alive)
			ClampToTargetIfOverlapping(obstacleAhead);

		float gap = (playerController.EdgeInDirection(-Direction) - EdgeInDirection(Direction)) * Direction;
		if (gap < AttackRange)
			CachedPosition -= Vector3.right * Direction * (AttackRange - gap);
	}

	/// <summary>
	/// The wound-up attack lands unless the hero now blocks it: a ranged enemy shoots, a melee one
	/// hits if the hero is still in range.
	/// </summary>
	private void Strike(PlayerController playerController)
	{
		strikeTime = 0f;
		readyTime = localTime + enemyValueArray.WindDownDuration;

		if (playerController.BlockEnemyActionFromDirection(-Direction))
			return;

		if (enemyDefinition.ProjectileDefinition != null)
		{
			ProjectileController.SpawnProjectile(enemyDefinition.ProjectileDefinition, this, true);
		}
		else if (RangeReachesTarget(playerController))
		{
			DealDamage(AttackDamage, playerController);
		}
	}

	public override ResolveAttackResponse ResolveAttack()
	{
		ResolveAttackResponse response = base.ResolveAttack();
		Singleton<GameDispatch>.Instance.OnObstacleWasHit(this, response);
		return response;
	}

	/// <summary>
	/// A hit interrupts the wind-up and knocks the enemy back by the hit's stagger force over its
	/// mass; the last hit kills it.
	/// </summary>
	public override void ReceiveDamage(Damage damage, ActorController source)
	{
		if (!Alive)
			return;

		HealthChange(-damage.strength);

		if (!GameController.obstacleMovementController.Engaged)
			CombatUtility.DisplayDamageText(this, damage);

		FlashComponent.StartFlash();

		if (Alive)
		{
			strikeTime = 0f;
			readyTime = localTime + enemyValueArray.WindDownDuration;
			CachedPosition -= Vector3.right * Direction * (damage.staggerForce / enemyDefinition.mass);
			animator.SetTrigger("Stagger");
		}
		else
		{
			Die();
		}
	}

	/// <summary>
	/// Counts the kill, rolls the level's drops and starts the fall.
	/// </summary>
	private void Die()
	{
		removeTime = Time.fixedTime + deathDuration;
		animator.SetBool("isDead", true);

		GameController.gameController.IncrementEnemyKilled(this);

		if (Session.LevelDefinition.dropChances != null)
		{
			foreach (var dropChance in Session.LevelDefinition.dropChances)
			{
				DropDefinition dropDefinition = MetaData.Instance.dropDefinitions.ValueForKey(dropChance.Key);
				if (dropDefinition != null && Random.value < dropChance.Value)
					DropController.Drop(dropDefinition, Random.Range(dropDefinition.dropRates[0], dropDefinition.dropRates.LastElement()).WeightedInt(), MidPosition);
			}
		}

		Singleton<GameDispatch>.Instance.OnObstacleExploded(this);
	}

	/// <summary>
	/// Throws the dead body in the direction: it flies force over mass before it is removed, and
	/// the distance counts towards the toss goals.
	/// </summary>
	public void Toss(int tossDirection, float force)
	{
		float distance = force / enemyDefinition.mass;
		tossSpeed = tossDirection * distance / deathDuration;
		GameController.gameController.IncreaseTossDistance(distance);
	}

	public void Remove()
	{
		GameController.obstacleMovementController.RemoveEnemyController(this);
		MonoBehaviorSingleton<GameObjectPool>.Instance.Store(gameObject);
	}

	public override void Despawn()
	{
		Singleton<GameDispatch>.Instance.OnObstacleDespawned(this);
		Remove();
	}

	/// <summary>
	/// A live enemy ahead of the hero stops his walk once it is within his reach.
	/// </summary>
	public override bool BlocksPlayerAutoMove()
	{
		return Alive && Direction < 0 && GameController.playerController.InTargetingRange(this);
	}

	private bool SidePaused
	{
		get
		{
			return Direction > 0 ? GameController.obstacleMovementController.leftSidePaused : GameController.obstacleMovementController.rightSidePaused;
		}
	}

	public override int Direction
	{
		get
		{
			return direction;
		}
		set
		{
			direction = value;
			transform.localEulerAngles = new Vector3(0f, 90 * direction, 0f);
		}
	}

	public bool Boss
	{
		get { return enemyDefinition.boss; }
	}

	public bool Freezable
	{
		get { return enemyDefinition.freezable; }
	}

	public bool Ignitable
	{
		get { return enemyDefinition.ignitable; }
	}

	public float Scale
	{
		get { return enemyValueArray.Scale; }
	}

	public override Damage AttackDamage
	{
		get { return new Damage(Strength); }
	}

	public override float Strength
	{
		get { return enemyValueArray.Strength; }
	}

	public override float MaxHealth
	{
		get { return enemyValueArray.MaxHealth; }
	}

	public override float MoveSpeed
	{
		get { return enemyValueArray.Speed * TimeScale; }
	}

	public override float TimeScale
	{
		get { return enemyValueArray.TimeScale; }
	}

	public override float AttackRange
	{
		get { return enemyDefinition.attackRange * Scale; }
	}

	public override float Depth
	{
		get { return enemyDefinition.depth * Scale; }
	}

	public override float Height
	{
		get { return enemyDefinition.height * Scale; }
	}

	public override bool CanBlockMovement
	{
		get { return true; }
	}

	public override string Type
	{
		get { return enemyDefinition.name; }
	}
}
