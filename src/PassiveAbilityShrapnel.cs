using System.Linq;
using UnityEngine;

/// <summary>
/// A shrapnel passive ability causes a hit on an enemy to stagger all other enemies coming from the same direction.
/// </summary>
public class PassiveAbilityShrapnel : PassiveAbility
{
	/// <summary>
	/// Hooks into the <c>GameDispatch</c>.
	/// </summary>
	protected override void Activate()
	{
        Singleton<GameDispatch>.Instance.ObstacleWasHit += Shrapnel;
	}

	/// <summary>
	/// Removes hooks from the <c>GameDispatch</c>.
	/// </summary>
	protected override void Deactivate()
	{
        Singleton<GameDispatch>.Instance.ObstacleWasHit -= Shrapnel;
	}

	/// <summary>
	/// When an enemy is hit while not engaged, stagger all other active enemies in its direction.
	/// </summary>
	/// <param name="actorController">Hit enemy</param>
	/// <param name="response">Resolve attack response</param>
	private void Shrapnel(ActorController actorController, ResolveAttackResponse response)
	{
		// No shrapnel while enemies are engaged, and none from hits that dealt no damage.
		if (!response.dealDamage || GameController.obstacleMovementController.Engaged)
			return;

		var damage = new Damage();
		// The damage carries only stagger force, scaled from the player's: magnitude 0.5 with
		// StaggerForce 10 gives 5.
		damage.staggerForce = User.Instance.CurrentHeroProgress.ModulePassiveAbilityMagnitude * playerController.StaggerForce;

		// Iterates a snapshot because dealing damage may change the obstacle collection.
		foreach (var enemy in GameController.obstacleMovementController.Obstacles.ToArray())
		{
			// The hit enemy itself is excluded; only other active enemies sharing its direction
			// are staggered.
			if (enemy.Active && enemy != actorController && enemy.Direction == actorController.Direction)
				playerController.DealDamage(damage, enemy);
		}
	}
}
