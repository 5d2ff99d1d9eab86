/*
 * Names the enemy stats; LastElement's integer value equals the number of stats declared before
 * it.
 */
using UnityEngine;

public enum EnemyStat {
    MaxHealth,
    Scale,
    Speed,
    Strength,
    TimeScale,
    WindDownDuration,
    WindUpDuration,
    LastElement,
}
