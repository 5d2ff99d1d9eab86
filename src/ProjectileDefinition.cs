/*
 * Plain data for a projectile: its name, speed and prefab name.
 */
using UnityEngine;

public class ProjectileDefinition {
	public string name;
	public float speed;
	public string prefabName;
}
