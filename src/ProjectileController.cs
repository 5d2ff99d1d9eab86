/*
 * Drives a projectile actor taken from the GameObjectPool. SpawnProjectile works out the emit
 * point, sets the source, target side, direction and damage, then tells GameDispatch. Each
 * FixedUpdate first clamps the height into a band around the target's middle, which narrows as the
 * projectile closes in. It then moves along x at MoveSpeed and runs either the player or the enemy
 * hit test. Last, it removes itself when it is far from the player or when the obstacle controller
 * is engaged. ReceiveDamage deflects it toward enemies. Remove unregisters it, and the pool stores
 * it after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileController : ActorController {

	public ProjectileDefinition projectileDefinition;
	public ProjectileSounds projectileSounds;
	public ProjectileParticles projectileParticles;

	Color damagePlayerColor = Color.red;
	Color damageEnemyColor = Color.green;

	TrailRenderer[] trailRenderers = null;

	/// <summary>
	/// Sign of travel along x; the Direction setter also sets the yaw to 90 times this value.
	/// </summary>
	int direction = 0;

	Damage attackDamage;

	float despawnDelay = 3f;
	float targetDepth;
	/// <summary>
	/// The height band widens by this much per unit of horizontal distance to the target.
	/// </summary>
	float projectileSlope = 0.1f;

	ActorController source;
	public bool targetingPlayer;

	/// <summary>
	/// Reused every step by TargetEnemyFixedUpdate to collect the actors to hit.
	/// </summary>
	HashSet<ActorController> actorsToHit = new HashSet<ActorController>();
	/// <summary>
	/// uniqueId of each actor already damaged in this flight, so each is hit once; Reset clears it.
	/// </summary>
	HashSet<int> previousTargets = new HashSet<int>();

#region spawning

	public static ProjectileController SpawnProjectile(ProjectileDefinition projectileDefinition, ActorController source, bool targetingPlayer, int direction = 0) {
		// 0 means no direction was given, so the projectile flies the way the source faces.
		if (direction == 0) {
			direction = source.Direction;
		}

		Vector3 emitPosition;
		if (source.projectileEmitPosition != null) {
			// With an emit marker, only the marker's height is used, and x sits half the source's
			// depth in front of the source.
			emitPosition = new Vector3(source.CachedPosition.x + (direction * source.Depth / 2.0f), source.projectileEmitPosition.transform.position.y, source.CachedPosition.z);
		} else {
			// Otherwise it emits at half the source's height; for example, depth 2, height 4 and
			// direction -1 give an offset of (-1, 2, 0).
			emitPosition = source.CachedPosition + new Vector3(direction * source.Depth / 2.0f, source.Height / 2.0f, 0);
		}
		return SpawnProjectile(projectileDefinition, source, targetingPlayer, emitPosition, source.AttackDamage, direction);
	}

	public static ProjectileController SpawnProjectile(ProjectileDefinition projectileDefinition, ActorController source, bool targetingPlayer, Vector3 emitPosition, Damage attackDamage, int direction = 0) {
		GameObject go = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(projectileDefinition.prefabName, emitPosition, projectileDefinition.name);
		ProjectileController projectileController = go.GetComponent<ProjectileController>();
		projectileController.source = source;

		projectileController.targetingPlayer = targetingPlayer;

		// Set through the property, so the rotation matches the direction before the first step.
		projectileController.Direction = direction;
		projectileController.attackDamage = attackDamage;

		projectileController.projectileSounds.Emit();
		projectileController.UpdateTrailRenderer();

		// Shots aimed at the player are announced as obstacles, and shots aimed at enemies as
		// player projectiles.
		if (projectileController.targetingPlayer) {
			Singleton<GameDispatch>.Instance.OnObstacleSpawned(projectileController);
		} else {
			Singleton<GameDispatch>.Instance.OnPlayerProjectileSpawned(projectileController);
		}

		return projectileController;
	}

#endregion

#region MonoBehavior

	protected override void Awake() {
		base.Awake();
		trailRenderers = GetComponentsInChildren<TrailRenderer>();
		projectileSounds = this.AddOrGetUniqueComponent<ProjectileSounds>();
		projectileParticles = this.AddOrGetUniqueComponent<ProjectileParticles>();
	}

	protected override void Start() {
		base.Start();
		Reset();
	}

	protected override void FixedUpdate() {
		base.FixedUpdate();

		// Adjust Y position based on target position
		ActorController target = GameController.playerController;
		if (!targetingPlayer) {
			target = GameController.obstacleMovementController.NextObstacleInMyDirection(this);
		}
		if (target != null) {
			float distanceToActor = Mathf.Abs(CachedPosition.x - target.CachedPosition.x);
			float yAdjustment = distanceToActor * projectileSlope;
			// Example: 10 units from the target with slope 0.1, y is held within 1 of the target's
			// mid height; at contact the band shrinks to zero.
			transform.position = new Vector3(CachedPosition.x, Mathf.Clamp(CachedPosition.y, target.MidPosition.y - yAdjustment, target.MidPosition.y + yAdjustment), CachedPosition.z);
		}

		if (gameObject.activeSelf) {
			
			if (!TutorialController.blockActions) {
				// While the tutorial blocks actions the projectile stands still, but hit tests and
				// removal checks still run.
				CachedPosition += (Vector3.right * Direction) * MoveSpeed * Time.deltaTime;
			}

			if (targetingPlayer) {
				TargetPlayerFixedUpdate();
			} else {
				TargetEnemyFixedUpdate();
			}

			RemoveIfNecessary();
		}
	}

	void RemoveIfNecessary() {
		// If we're outside the playable area, remove ourselves
		if (Mathf.Abs(CachedPosition.x - GameController.playerController.CachedPosition.x) > CameraConstants.HalfWidth) {
			Remove();
			return;
		}
			
		if (GameController.obstacleMovementController.Engaged) {
			Remove();
			return;
		}
	}

	void TargetPlayerFixedUpdate() {
		PlayerController playerController = GameController.playerController;

		// NOTE: The ProjectileController will never kill itself against a defensive hero. Sorry...

		// Kill self if ProjectilController reaches the hero
		if (!playerController.VulnerableFromDirection(-Direction) && playerController.Alive) {
			ClampToTargetIfOverlapping(playerController);
		} else {
			float edgeToTest = playerController.EdgeInDirection(-Direction);
			float toEdge = CachedPosition.x - edgeToTest;
			// It counts as crossing when its distance past the player's near edge has the sign of
			// its travel; for example, moving -1 with the edge at 5 and x at 4.8 gives -0.2, a
			// cross.
			bool crosses = Mathf.Sign(toEdge) == Mathf.Sign(Direction) || toEdge == 0;
			if (crosses) {
				
				// Random.value lies in 0 to 1, so a deflect chance of 0.25 turns the shot back
				// about a quarter of the time.
				if (UnityEngine.Random.value > playerController.DeflectProjectileChance) {
					DealDamage(AttackDamage, playerController);
				} else {
					ReceiveDamage(playerController.AttackDamage, playerController);
				}
			}
		}
	}

	void TargetEnemyFixedUpdate() {
		actorsToHit.Clear();
		
		foreach (ActorController target in GameController.obstacleMovementController.Obstacles) {
			// Skip ourselves
			if (target == this) {
				continue;
			}

			// We've already hit this actor
			if (previousTargets.Contains(target.uniqueId)) {
				continue;
			}
			
			// Facing the same direcion means it's an obstacle!
			if (target.Direction == Direction) {
				continue;
			}
			
			// Horizontal Scope
			if (Mathf.Sign(CachedPosition.x - target.CachedPosition.x) != Mathf.Sign(Direction)) {
				continue;
			}

			// Ignore ignore other projectiles that are targeting the enemy and thus are pointing towards the player
			if (target is ProjectileController) {
				if (!(target as ProjectileController).targetingPlayer) {
					continue;
				}
			}

			// Must be on the opposite side of the target as the player
			if (Mathf.Sign(target.CachedPosition.x - GameController.playerController.CachedPosition.x) != Mathf.Sign(Direction)) {
				continue;
			}

			actorsToHit.Add(target);
		}
		
		if (actorsToHit != null) {
			foreach (ActorController actor in actorsToHit) {
				// Each actor is damaged and remembered; the projectile keeps flying unless
				// DealDamage removes it.
				DealDamage(AttackDamage, actor);
				previousTargets.Add(actor.uniqueId);
			}
		}
	}

#endregion

#region reset

	public override Dictionary<ResetPriority, VoidReset> PrioritizedResetFunctions() {
		Dictionary<ResetPriority, VoidReset> resetFunctions = base.PrioritizedResetFunctions();
		// Adds Reset under its own key; Dictionary.Add throws if the base already holds that key.
		resetFunctions.Add(ResetPriority.ProjectileController, Reset);
		return resetFunctions;
	}

	public virtual void Reset() {
		StopAllCoroutines();
		previousTargets.Clear();
	}

#endregion

	void UpdateTrailRenderer() {
		Color color = Color.white;
		if (targetingPlayer) {
			color = damagePlayerColor;
		} else {
			color = damageEnemyColor;
		}
		foreach (TrailRenderer trailRenderer in trailRenderers) {
			trailRenderer.material.SetColor("_TintColor", color);
		}
	}

	public override void Annihilate(ActorController source) {
		Remove();
	}

	public override void ReceiveDamage(Damage damage, ActorController damageSource) {

		// Deflection hands the projectile to the deflector. It now targets enemies, flies the
		// deflector's way and carries the given damage, marked not to engage.
		source = damageSource;
		targetingPlayer = false;
		Direction = damageSource.Direction;
		attackDamage = damage;
		attackDamage.dontEngage = true;

		projectileSounds.Deflect();
		projectileParticles.Deflect(MidPosition);

		// Called after the side and direction have changed.
		GameController.obstacleMovementController.UpdateObstacles();

		UpdateTrailRenderer();
	}

	public override void DealDamage(Damage damage, ActorController target) {
		// Damage is dealt through the source actor, which after a deflection is the deflector.
		source.DealDamage(damage, target);
		projectileSounds.Attack();
		Singleton<GameDispatch>.Instance.OnObstacleReachedTarget(this);
		// Against enemies that are not projectiles it stays alive, so one shot can pass through
		// several.
		if (target is ProjectileController || target == GameController.playerController) {
			Remove();
		}
	}

	IEnumerator RemoveAfterDelay() {
		// Deactivating first hides the object and stops its updates while the pool waits
		// despawnDelay seconds before storing it.
		base.gameObject.SetActive(false);
		yield return new WaitForSeconds (despawnDelay);
		MonoBehaviorSingleton<GameObjectPool>.Instance.Store(base.gameObject);
	}

	public void Remove() {
		GameController.obstacleMovementController.RemoveProjectileController(this);
		if (gameObject.activeSelf) {
			// The coroutine runs on the pool, since Unity stops coroutines on a deactivated
			// object; the activeSelf check keeps a second Remove from starting another store.
			MonoBehaviorSingleton<GameObjectPool>.Instance.StartCoroutine(RemoveAfterDelay());
		}
	}

	public override ResolveAttackResponse ResolveAttack() {
		ResolveAttackResponse response = base.ResolveAttack();
		Singleton<GameDispatch>.Instance.OnObstacleWasHit(this, response);
		return response;
	}

	public override bool BlocksPlayerAutoMove() {
		return Direction != GameController.playerController.Direction;
	}

	public override void Despawn() {
		Remove();
	}

#region properties

	public override int Direction {
		get {
			return direction;
		}
		set {
			direction = value;
			// A direction of 1 gives a yaw of 90 degrees and -1 gives -90.
			transform.localEulerAngles = new Vector3(0.0f, 90 * Direction, 0.0f);
		}
	}

	public override bool Active {
		get {
			// Only projectiles aimed at the player report as active.
			return targetingPlayer;
		}
	}

	public override bool Alive {
		get {
			return true;
		}
	}

	public override Damage AttackDamage {
		get {
			return attackDamage;
		}
	}

	public override bool CanBlockMovement {
		get {
			return false;
		}
	}

	public override float MoveSpeed {
		get {
			if (targetingPlayer) {
				// Player-aimed shots slow with the player's reaction time: with a default of 1 and
				// a player reaction time of 1 the speed is halved, and with 0 it is full speed.
				return (projectileDefinition.speed * TimeScale) * User.Instance.CurrentHeroDefinition.defaultReactionTime / (User.Instance.CurrentHeroDefinition.defaultReactionTime + GameController.playerController.ReactionTime);
			}
			return projectileDefinition.speed * TimeScale * GameController.playerController.DeflectedProjectileSpeedMultiplier;
		}
	}

	public override float TimeScale  {
    	get {
    		// Follows the time scale of the actor that fired or last deflected it.
    		if (source != null) {
    			return source.TimeScale;
    		}

    		return base.TimeScale;
    	}
	}

#endregion

}
