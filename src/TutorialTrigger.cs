/*
 * Tutorial trigger events, plus a struct that pairs one event with a keyword, a direction, level
 * and hero names, and a health-visible flag.
 */
using UnityEngine;

public enum TutorialTriggerType {
    none,
    enemyIntro,
    enemyInRange,
    enemySwap,
    enemyBlock,
    enemyDeath,
    playerMiss,
    abilityActivate,
    abilityAvailable,
    gameStart,
    duelerEngage,
    playerDeath,
}
public struct TutorialTrigger {
    public TutorialTriggerType trigger;
    public string keyword;
    public int direction; // 0 for both, -1 for left, 1 for right

    public string level;
    public bool healthVisible;

    public string hero;

}
