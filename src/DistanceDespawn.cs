using UnityEngine;

/// <summary>
/// Despawns its actor once the actor reports it has left the play area.
/// </summary>
public class DistanceDespawn : MonoBehaviour
{
	private ActorController actorController;

	private void FixedUpdate()
	{
		if (actorController == null)
			actorController = GetComponent<ActorController>();

		if (actorController != null && actorController.CanDespawn())
			actorController.Despawn();
	}
}
