/*
 * Plays one randomly picked deflect particle at the given position when a projectile is turned
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectileParticles : ActorParticles {

	public List<GameObject> deflect;

	public void Deflect(Vector3 position) {
		ParticleController.PlayRandomParticle(deflect, position);
	}
}
