using UnityEngine;

/// <summary>
/// Base of an actor's particle sets; each subclass lists its effects and plays them through
/// ParticleController.
/// </summary>
public class ActorParticles : MonoBehaviour
{
}
