using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays particle effects from the object pool by prefab name or by a prefab object.
/// </summary>
public static class ParticleController
{
	/// <summary>
	/// No name plays nothing. While the battle's environment is switched off, only effects played
	/// with ignoreEnvironment show.
	/// </summary>
	public static GameObject PlayParticle(string particleName, Vector3 position, bool ignoreEnvironment = false)
	{
		if (string.IsNullOrEmpty(particleName) || (!ignoreEnvironment && !GameController.EnvironmentEnabled))
			return null;

		return MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(particleName, position);
	}

	public static GameObject PlayParticleFromGameObject(GameObject particle, Vector3 position)
	{
		if (particle == null)
			return null;

		return PlayParticle(particle.name, position);
	}

	public static GameObject PlayRandomParticle(List<GameObject> particles, Vector3 position)
	{
		return PlayParticleFromGameObject(particles.RandomElement(), position);
	}

	/// <summary>
	/// Waits its turn in the execute queue, so it plays after the dialogs queued before it.
	/// </summary>
	public static void PlayParticleInExecuteQueue(string particleName, Vector3 position)
	{
		MonoBehaviorSingleton<ExecuteQueue>.Instance.Enqueue(new ExecutableParticle(particleName, position));
	}
}
