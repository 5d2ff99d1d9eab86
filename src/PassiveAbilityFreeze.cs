/*
 * Gives damaging hits a chance, set by the passive magnitude, to freeze a freezable enemy for the
 * passive duration. Frozen enemies are tracked with their end times, and each physics step scales
 * their time and blue tint by the fraction left. Freezes are cleared on expiry, on enemy explosion
 * or despawn, and on deactivation.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveAbilityFreeze : PassiveAbility {
	/// <summary>
	/// Maps each frozen enemy to the fixed time its freeze ends; RemoveFreeze is the only place
	/// entries leave.
	/// </summary>
	readonly Dictionary<EnemyController, float> enemiesEndTimes = new Dictionary<EnemyController, float>();
	readonly Color freezeColor = new Color(0.5f, 0.7f, 1f);
	readonly float freezeColorAmount = 0.5f;

	protected override void Activate() {
		Singleton<GameDispatch>.Instance.ObstacleWasHit += OnObstacleWasHit;
		Singleton<GameDispatch>.Instance.ObstacleExploded += OnObstacleRemoval;
		Singleton<GameDispatch>.Instance.ObstacleDespawned += OnObstacleRemoval;
	}

	protected override void Deactivate() {
		Singleton<GameDispatch>.Instance.ObstacleWasHit -= OnObstacleWasHit;
		Singleton<GameDispatch>.Instance.ObstacleExploded -= OnObstacleRemoval;
		Singleton<GameDispatch>.Instance.ObstacleDespawned -= OnObstacleRemoval;

		// Iterates a copy because RemoveFreeze removes entries, which would break an enumerator
		// over the live dictionary.
		var enumerator = new Dictionary<EnemyController, float>(enemiesEndTimes).GetEnumerator();
		while(enumerator.MoveNext()) {
			RemoveFreeze(enumerator.Current.Key);
		}
	}

	void FixedUpdate() {
		var enumerator = new Dictionary<EnemyController, float>(enemiesEndTimes).GetEnumerator();
		while(enumerator.MoveNext()) {
			var enemy = enumerator.Current.Key;
			var endTime = enumerator.Current.Value;

			// Fraction of the freeze left: with duration 4 and 1 second remaining this is 0.25,
			// giving time scale 0.75 and tint 0.125.
			var freezeAmount = (endTime - Time.fixedTime) / User.Instance.CurrentHeroProgress.ModulePassiveAbilityDuration;
			if (endTime < Time.fixedTime) {
				RemoveFreeze(enemy);
				continue;
			}

			UpdateFreeze(enemy, freezeAmount);
		}
	}

	void UpdateFreeze(EnemyController enemy, float freezeAmount) {
		enemy.FlashComponent.baseColor = freezeColor;
		enemy.FlashComponent.baseFlashAmount = Mathf.Lerp(0f, freezeColorAmount, freezeAmount);
		// Applies the new base look at once only while no flash is playing.
		if (!enemy.FlashComponent.flashing) {
			enemy.FlashComponent.ResetToBase();
		}
		enemy.enemyValueArray.SetMultiplier(EnemyStat.TimeScale, 1f - freezeAmount, this);
	}

	void RemoveFreeze(EnemyController enemy) {
		enemy.FlashComponent.baseColor = Color.black;
		enemy.FlashComponent.baseFlashAmount = 0f;
		enemy.enemyValueArray.UnsetSource(this);
		enemiesEndTimes.Remove(enemy);
	}

	void OnObstacleRemoval(ActorController actorController) {
		if (actorController is EnemyController) {
			RemoveFreeze((EnemyController)actorController);
		}
	}

	void OnObstacleWasHit(ActorController actorController, ResolveAttackResponse resolveAttackResponse) {
		if (!resolveAttackResponse.dealDamage) return;
		// Proceeds with probability equal to the magnitude: 0.3 freezes on about 30% of damaging
		// hits.
		if (Random.value > User.Instance.CurrentHeroProgress.ModulePassiveAbilityMagnitude) return;
		if (!(actorController is EnemyController)) return;
		var enemy = (EnemyController)actorController;

		// Clearing first makes a re-hit restart the timer and leaves a non-freezable enemy with no
		// entry.
		RemoveFreeze(enemy);
		if (!enemy.Freezable) return;

		enemiesEndTimes[enemy] = Time.fixedTime + User.Instance.CurrentHeroProgress.ModulePassiveAbilityDuration;
		UpdateFreeze(enemy, 1f);
	}
}
