/*
 * Holds tuning values for an ignite passive: damage rate and particle duration.
 */
using UnityEngine;

public class PassiveAbilityIgniteParameters {
	public float damageRate = 1.5f;
	public float particleDuration = 1f;
}
