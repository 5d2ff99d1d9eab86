using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An ignite passive ability gives each hit on an enemy a chance to set it on fire for a specified duration, showing a particle on it and dealing extra damage.
/// </summary>
public class PassiveAbilityIgnite : PassiveAbility
{
	/// <summary>
	/// Maps each ignited enemy to a specific end time.
	/// </summary>
    private Dictionary<EnemyController, float> enemiesEndTimes = new Dictionary<EnemyController, float>();

	/// <summary>
	/// Maps each ignited enemy to a particle effect, or lack thereof.
	/// </summary>
    private Dictionary<EnemyController, GameObject> enemiesParticles = new Dictionary<EnemyController, GameObject>();

	/// <summary>
	/// Hooks into the <c>GameDispatch</c>.
	/// </summary>
    protected override void Activate()
    {
        Singleton<GameDispatch>.Instance.ObstacleWasHit += OnObstacleWasHit;
        Singleton<GameDispatch>.Instance.ObstacleExploded += OnObstacleRemoval;
        Singleton<GameDispatch>.Instance.ObstacleDespawned += OnObstacleRemoval;
    }

	/// <summary>
	/// Removes hooks from the <c>GameDispatch</c>, removes all particles, and ends our effects.
	/// </summary>
	protected override void Deactivate()
	{
        Singleton<GameDispatch>.Instance.ObstacleWasHit -= OnObstacleWasHit;
        Singleton<GameDispatch>.Instance.ObstacleExploded -= OnObstacleRemoval;
        Singleton<GameDispatch>.Instance.ObstacleDespawned -= OnObstacleRemoval;

        // Iterates a copy because RemoveEffectFromEnemy removes entries; enumerating the live
        // dictionary while removing would throw.
        foreach (var kvp in new Dictionary<EnemyController, GameObject>(enemiesParticles))
            RemoveEffectFromEnemy(kvp.Key);

        // A second pass catches enemies that have an end time but no particle, since PlayParticle
        // may have returned null for them.
        foreach (var kvp in new Dictionary<EnemyController, float>(enemiesEndTimes))
            RemoveEffectFromEnemy(kvp.Key);
    }

	/// <summary>
	/// Every fixed frame, updates the particle location, or ends the effect.
	/// </summary>
    protected void FixedUpdate()
    {
        // Copied for the same reason: expiring effects are removed during the loop.
        foreach (var kvp in new Dictionary<EnemyController, float>(enemiesEndTimes))
        {
            var enemy = kvp.Key;
            // An effect lasts while the end time is at or after the current fixed time, so it ends
            // on the first fixed step strictly past it.
            if (kvp.Value < Time.fixedTime)
                RemoveEffectFromEnemy(enemy);
            else
                UpdateParticlePosition(enemy);
        }
    }

	/// <summary>
	/// Stop an enemy's particle and effect.
	/// </summary>
	/// <param name="enemy">Enemy</param>
    private void RemoveEffectFromEnemy(EnemyController enemy)
    {
		enemiesEndTimes.Remove(enemy);

        var particle = enemiesParticles.ValueForKey(enemy);
        if (particle != null)
		{
            var particleSystems = particle.GetComponentsInChildren<ParticleSystem>();
            foreach (var particleSystem in particleSystems)
                particleSystem.Stop();
            // Systems are stopped first so emitted particles can fade out during the 2 second
            // delay before the object returns to the pool.
            MonoBehaviorSingleton<GameObjectPool>.Instance.Store(particle, 2f);
        }
        enemiesParticles.Remove(enemy);
    }

	/// <summary>
	/// When an enemy is removed, stop flames over it.
	/// </summary>
	/// <param name="actorController">Enemy</param>
    private void OnObstacleRemoval(ActorController actorController)
    {
        if (actorController is EnemyController)
            RemoveEffectFromEnemy(actorController as EnemyController);
    }

	/// <summary>
	/// When an enemy is hit, chance to restart the flames on it and deal extra damage.
	/// </summary>
	/// <param name="actorController">Enemy</param>
	/// <param name="resolveAttackResponse">Resolve attack response.</param>
    private void OnObstacleWasHit(ActorController actorController, ResolveAttackResponse resolveAttackResponse)
    {
        if (!resolveAttackResponse.dealDamage)
            return;

        // only some will ignite the enemies
        if (Random.value > User.Instance.CurrentHeroProgress.ModulePassiveAbilityMagnitude)
            return;

        var enemy = actorController as EnemyController;
        if (enemy == null)
            return;
		
		// Clears any running effect first so a re-ignite restarts the timer and never leaves an
		// earlier particle unpooled.
		RemoveEffectFromEnemy(enemy);

		// Checked after the removal, so a hit on a non-ignitable enemy still clears any flames it
		// had.
		if (!enemy.Ignitable)
			return;

        var parameters = (PassiveAbilityIgniteParameters)User.Instance.CurrentHeroDefinition.ModulePassiveAbilityDescriptionDefinition.customObject;
		// Example: a hit at fixed time 10 with particleDuration 3 burns until 13.
		enemiesEndTimes[enemy] = Time.fixedTime + parameters.particleDuration;
		
		var particle = ParticleController.PlayParticle(User.Instance.CurrentHeroDefinition.ModulePassiveAbilityDescriptionDefinition.duringEffect, enemy.MidPosition, true);
        if (particle != null)
		{
			enemiesParticles[enemy] = particle;
			// Snaps the particle to the enemy's current position and scale at once rather than
			// waiting for the next FixedUpdate.
			UpdateParticlePosition(enemy);
		}

        // deal damage to the ignited enemy
        enemy.ReceiveDamage(new Damage(playerController.Strength * parameters.damageRate), null);
    }

	/// <summary>
	/// Updates particle position based on an enemy's position.
	/// </summary>
	/// <param name="enemy">Enemy.</param>
    private void UpdateParticlePosition(EnemyController enemy)
    {
        var particle = enemiesParticles.ValueForKey(enemy);
        // Uses Unity's object truth test, so a particle destroyed elsewhere is skipped as well as
        // a missing one.
        if (particle)
		{
			particle.transform.position = enemy.MidPosition;
			particle.transform.localScale = enemy.Scale * Vector3.one;
		}
    }
}
