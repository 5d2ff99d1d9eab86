using UnityEngine;

/// <summary>
/// Particle prefabs the game plays by reference.
/// </summary>
public class Particles : MonoBehaviorSingleton<Particles>
{
	public GameObject goalPass;
}
