using UnityEngine;

/// <summary>
/// The hero's damage rolls and the floating damage numbers.
/// </summary>
public static class CombatUtility
{
	/// <summary>
	/// Strength varies by the hero's damage variance; a super-critical roll comes first, then a
	/// critical roll at the crit fraction, multiplied within the hero's multiplier range.
	/// </summary>
	public static Damage PlayerRandomDamage()
	{
		HeroDefinition heroDefinition = User.Instance.CurrentHeroDefinition;
		PlayerValueArray playerValueArray = GameController.playerController.playerValueArray;

		if (Random.value < heroDefinition.superCritFraction)
			return PlayerSuperCriticalDamage();

		float strength = playerValueArray.Strength * (1f + Random.Range(-heroDefinition.damageVariance, heroDefinition.damageVariance));
		Damage damage = new Damage(strength);
		if (Random.value < playerValueArray[PlayerStat.CritFraction])
		{
			damage.strength *= MultiplierInRange(heroDefinition.criticalMultiplierRange) * playerValueArray[PlayerStat.CritStrengthMultiplier];
			damage.damageType = DamageType.critical;
		}
		damage.staggerForce = GameController.playerController.StaggerForce;
		return damage;
	}

	public static Damage PlayerSuperCriticalDamage()
	{
		HeroDefinition heroDefinition = User.Instance.CurrentHeroDefinition;
		Damage damage = new Damage(GameController.playerController.Strength * MultiplierInRange(heroDefinition.superCriticalMultiplierRange), DamageType.superCritical);
		damage.staggerForce = GameController.playerController.StaggerForce;
		return damage;
	}

	/// <summary>
	/// Shows the rounded strength above the actor, with "!" on a critical hit.
	/// </summary>
	public static void DisplayDamageText(ActorController actorController, Damage damage)
	{
		string damageText = Mathf.RoundToInt(damage.strength).ToString() + (damage.Critical ? "!" : "");
		Utility.CreateFloatingText(actorController.CachedPosition + Vector3.up * actorController.Height, damageText);
	}

	/// <summary>
	/// A [min, max] range.
	/// </summary>
	private static float MultiplierInRange(System.Collections.Generic.List<int> range)
	{
		return Random.Range((float)range[0], (float)range.LastElement());
	}
}
