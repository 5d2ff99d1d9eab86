/*
 * Names tunable game settings; LastElement's integer value equals the number of settings declared
 * before it.
 */
using UnityEngine;

public enum GameSetting {
    TimeScale,
    ComboBonusFraction,
    ComboBonusMin,
    ComboBonusMax,
    ComboSpeedIncreaseMultiplier,
    ComboRetentionMultiplier,
    ExperienceMultiplier,
    LastElement,
}
