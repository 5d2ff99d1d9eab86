using System.Collections.Generic;

/// <summary>
/// One kind of enemy: its prefab, base stats (read through EnemyValueArray), attack and the
/// keywords that quests and tutorials match. A projectileName makes it a ranged enemy.
/// </summary>
public class EnemyDefinition
{
	public string name;
	public string prefabName;
	public List<string> keywords;
	public bool boss;
	public bool freezable = true;
	public bool ignitable = true;
	public float maxHealth;
	public float scale = 1f;
	public float speed;
	public float strength;
	public float windUpDuration;
	public float windDownDuration;
	public float attackRange;
	public float depth;
	public float height;
	/// <summary>
	/// Divides the knockback of the hero's hits.
	/// </summary>
	public float mass = 1f;
	public string projectileName;
	private ProjectileDefinition _projectileDefinition;

	/// <summary>
	/// Null for a melee enemy.
	/// </summary>
	public ProjectileDefinition ProjectileDefinition { get {
		return MetaData.Instance.projectileDefinitions.CachedValueForKey(ref this._projectileDefinition, this.projectileName, null);
	}}
}
