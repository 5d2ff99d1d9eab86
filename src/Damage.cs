/// <summary>
/// One hit: its strength, the knockback it carries and its tier. A struct, so a receiver that
/// scales the strength changes only its own copy.
/// </summary>
public struct Damage
{
	public float strength;
	public float staggerForce;
	public DamageType damageType;
	/// <summary>
	/// Set on area damage, which must not start an engagement.
	/// </summary>
	public bool dontEngage;

	public Damage(float strength, DamageType damageType = DamageType.normal)
	{
		this.strength = strength;
		this.damageType = damageType;
		staggerForce = 0f;
		dontEngage = false;
	}

	/// <summary>
	/// A super-critical hit counts as critical too.
	/// </summary>
	public bool Critical
	{
		get { return damageType != DamageType.normal; }
	}

	public bool SuperCritical
	{
		get { return damageType == DamageType.superCritical; }
	}
}
