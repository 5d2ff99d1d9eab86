/*
 * Sets up pooled projectile objects. On first creation it adds a DistanceDespawn and a
 * ProjectileController. On every retrieval it assigns the projectile definition found by the
 * customize key and registers the controller with the obstacle movement controller.
 */
using UnityEngine;

public class ProjectilePoolFactory : PoolFactory {

	ProjectileController projectileController;

	public override void OnInstantiatedRetrieve (string customizeKey, string customizeName) {
		base.OnInstantiatedRetrieve(customizeKey, customizeName);
		gameObject.AddComponent<DistanceDespawn>();
		projectileController = gameObject.AddComponent<ProjectileController>();
		projectileController.projectileDefinition = MetaData.Instance.projectileDefinitions[customizeKey];
		GameController.obstacleMovementController.AddProjectileController(projectileController);
	}

	public override void OnPooledRetrieve(string customizeKey) {
		base.OnPooledRetrieve (customizeKey);
		// Reuses the controller kept from creation instead of adding another one.
		projectileController.projectileDefinition = MetaData.Instance.projectileDefinitions[customizeKey];
		GameController.obstacleMovementController.AddProjectileController(projectileController);
	}
	
	public override string Tag() {
		return "Projectile";
	}
}
