/*
 * Names adjustable player stats such as health, armor, strength and crit values. None comes first
 * and LastElement last, and LastElement's value equals the number of members before it.
 */
using UnityEngine;

public enum PlayerStat {
    None,
    AllowsMissConsequences,
    AttackRange,
    CritFraction,
    CritStrengthMultiplier,
    DazedDuration,
    MaxArmor,
    MaxHealth,
    Speed,
    Strength,
    StaggerForce,
    TargetingSpeed,
    TargetingLength,
    ReceiveDamageMultiplier,
    Scale,
    DeflectProjectileChance,
    ReactionTime,
    DeflectedProjectileSpeedMultiplier,
    AttackSize,
    LastElement,
}
