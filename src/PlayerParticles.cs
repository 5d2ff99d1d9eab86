/*
 * Plays a random stagger particle at a given position.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerParticles : ActorParticles
{
	public List<GameObject> stagger;

	public void Stagger(Vector3 position)
	{
		ParticleController.PlayRandomParticle(stagger, position);
	}
}
