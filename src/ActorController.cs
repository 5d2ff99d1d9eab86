using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of everything on the battle line (the hero, enemies and projectiles): position along x,
/// facing direction, edges and ranges, health, damage and despawning.
/// </summary>
public abstract class ActorController : MonoBehaviour, PrioritizedResettable
{
	private static int lastUniqueId;

	/// <summary>
	/// Where projectiles leave this actor; without it they leave at half its height.
	/// </summary>
	public Transform projectileEmitPosition;

	private Transform cachedTransform;
	private FlashComponent flashComponent;
	/// <summary>
	/// Health is kept as the damage taken, so it is full before the stats are known and a higher
	/// MaxHealth raises it.
	/// </summary>
	private float damageTaken;

	public int uniqueId { get; private set; }

	protected virtual void Awake()
	{
		cachedTransform = transform;
		uniqueId = ++lastUniqueId;
	}

	protected virtual void Start()
	{
	}

	protected virtual void FixedUpdate()
	{
	}

	protected virtual void LateUpdate()
	{
	}

	protected virtual void OnDisable()
	{
	}

	/// <summary>
	/// A pooled actor comes back with full health.
	/// </summary>
	public virtual Dictionary<ResetPriority, VoidReset> PrioritizedResetFunctions()
	{
		Dictionary<ResetPriority, VoidReset> dictionary = new Dictionary<ResetPriority, VoidReset>();
		dictionary.Add(ResetPriority.FirstReset, RestoreHealth);
		return dictionary;
	}

	protected void RestoreHealth()
	{
		damageTaken = 0f;
	}

	protected T AddOrGetUniqueComponent<T>() where T : Component
	{
		T component = GetComponent<T>();
		if (component == null)
		{
			component = gameObject.AddComponent<T>();
		}
		return component;
	}

	public FlashComponent FlashComponent
	{
		get
		{
			if (flashComponent == null)
			{
				flashComponent = AddOrGetUniqueComponent<FlashComponent>();
			}
			return flashComponent;
		}
	}

	public Vector3 CachedPosition
	{
		get { return cachedTransform.position; }
		set { cachedTransform.position = value; }
	}

	public Vector3 MidPosition
	{
		get { return CachedPosition + Vector3.up * (Height / 2f); }
	}

	/// <summary>
	/// The x of this actor's side facing the given direction.
	/// </summary>
	public float EdgeInDirection(int direction)
	{
		return CachedPosition.x + direction * Depth / 2f;
	}

	public float FrontEdge
	{
		get { return EdgeInDirection(Direction); }
	}

	public float BackEdge
	{
		get { return EdgeInDirection(-Direction); }
	}

	public bool RangeReachesTarget(ActorController target)
	{
		return DistanceReachesTarget(target, AttackRange);
	}

	/// <summary>
	/// True when the gap between this actor's edge and the target's nearer edge is at most the
	/// distance; overlapping actors have a negative gap. A missing target is never reached.
	/// </summary>
	public bool DistanceReachesTarget(ActorController target, float distance)
	{
		if (target == null)
			return false;

		int toTarget = target.CachedPosition.x >= CachedPosition.x ? 1 : -1;
		float gap = (target.EdgeInDirection(-toTarget) - EdgeInDirection(toTarget)) * toTarget;
		return gap <= distance;
	}

	/// <summary>
	/// Moves this actor back against its facing until its front edge no longer passes the near edge
	/// of the target ahead of it. A target behind it is left alone.
	/// </summary>
	public void ClampToTargetIfOverlapping(ActorController target)
	{
		float overlap = (EdgeInDirection(Direction) - target.EdgeInDirection(-Direction)) * Direction;
		if (overlap > 0f && (target.CachedPosition.x - CachedPosition.x) * Direction >= 0f)
			CachedPosition -= Vector3.right * Direction * overlap;
	}

	/// <summary>
	/// Keeps the position from going past x in the facing direction.
	/// </summary>
	public void ClampToXIfExceeded(float x)
	{
		if ((CachedPosition.x - x) * Direction > 0f)
			CachedPosition = new Vector3(x, CachedPosition.y, CachedPosition.z);
	}

	public float Health
	{
		get { return MaxHealth - damageTaken; }
	}

	public float HealthPercent
	{
		get { return Health / MaxHealth; }
	}

	public void HealthChange(float change)
	{
		damageTaken = Mathf.Clamp(damageTaken - change, 0f, MaxHealth);
	}

	/// <summary>
	/// The target answers first; PlayerController and the obstacles act on its response.
	/// </summary>
	public virtual ResolveAttackResponse ResolveAttack()
	{
		return new ResolveAttackResponse();
	}

	public virtual void DealDamage(Damage damage, ActorController target)
	{
		target.ReceiveDamage(damage, this);
	}

	public virtual void ReceiveDamage(Damage damage, ActorController source)
	{
		HealthChange(-damage.strength);
		FlashComponent.StartFlash();
	}

	/// <summary>
	/// Destroys the actor outright with a hit of its full health.
	/// </summary>
	public virtual void Annihilate(ActorController source)
	{
		ReceiveDamage(new Damage(MaxHealth, DamageType.normal), source);
	}

	/// <summary>
	/// An actor twice as far from the hero as enemies appear has left the play area.
	/// </summary>
	public virtual bool CanDespawn()
	{
		return Mathf.Abs(CachedPosition.x - GameController.playerController.CachedPosition.x) > 2f * EnemyConstants.Instance.spawnDistance;
	}

	public virtual void Despawn()
	{
		MonoBehaviorSingleton<GameObjectPool>.Instance.Store(gameObject);
	}

	public virtual bool BlocksPlayerAutoMove()
	{
		return false;
	}

	/// <summary>
	/// Whether this obstacle holds back the obstacles on the side it pauses (-1 left, 1 right).
	/// </summary>
	public virtual bool PauseMovementInDirection(int direction)
	{
		return false;
	}

	/// <summary>
	/// Facing and moving direction: 1 towards +x, -1 towards -x.
	/// </summary>
	public abstract int Direction { get; set; }

	public abstract Damage AttackDamage { get; }

	public abstract float MoveSpeed { get; }

	/// <summary>
	/// Whether this actor stops the obstacles behind it.
	/// </summary>
	public abstract bool CanBlockMovement { get; }

	public virtual bool Active
	{
		get { return gameObject.activeSelf; }
	}

	public virtual bool Alive
	{
		get { return Health > 0f; }
	}

	public virtual float MaxHealth
	{
		get { return 1f; }
	}

	public virtual float Strength
	{
		get { return AttackDamage.strength; }
	}

	/// <summary>
	/// Zero: the actor reaches only what it touches.
	/// </summary>
	public virtual float AttackRange
	{
		get { return 0f; }
	}

	public virtual float TimeScale
	{
		get { return 1f; }
	}

	/// <summary>
	/// Size along x, taken from the transform's scale unless the actor has its own.
	/// </summary>
	public virtual float Depth
	{
		get { return transform.localScale.x; }
	}

	public virtual float Height
	{
		get { return transform.localScale.y; }
	}

	public virtual string Type
	{
		get { return GetType().Name; }
	}
}
