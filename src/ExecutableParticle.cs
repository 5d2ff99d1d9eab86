/*
 * Wraps a named particle effect at a fixed position as an Executable that can always run, never
 * persists or runs between scenes, and has priority 0. Execute asks ParticleController to play the
 * effect and keeps the returned object and its ParticlePoolFactory. Completed then reports whether
 * that object has gone inactive.
 */
using UnityEngine;

public class ExecutableParticle : Executable
{
	public ExecutableParticle(string particleName, Vector3 position)
	{
		this.particleName = particleName;
		this.position = position;
	}

	private string particleName;
	private Vector3 position;

	#region Executable implementation

	private GameObject particleGameObject;
	private ParticlePoolFactory particlePoolFactory;

	void Executable.Execute ()
	{
		particleGameObject = ParticleController.PlayParticle(particleName, position, true);

		if (particleGameObject != null)
		{
			particlePoolFactory = particleGameObject.GetComponent<ParticlePoolFactory> ();
		}
	}

	bool Executable.Completed {
		get {
			// If the play call returned null, or the object has no ParticlePoolFactory, the effect
			// counts as finished at once, so nothing waits on it.
			if (particleGameObject == null || particlePoolFactory == null)
			{
				return true;
			}
			
			return !particleGameObject.activeSelf;
		}
	}
	
	bool Executable.CanExecute {
		get {
			return true;
		}
	}

	bool Executable.PersistsBetweenScenes {
		get {
			return false;
		}
	}

	bool Executable.ExecutesBetweenScenes {
		get {
			return false;
		}
	}

	int Executable.Priority {
		get {
			return 0;
		}
	}

	#endregion
}
