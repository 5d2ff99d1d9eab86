/*
 * Targets a tutorial label can point at; the members and their order match TutorialHighlightType
 * exactly.
 */
using UnityEngine;

public enum TutorialLabelType {
    none,
    triggerer,
    previous,
    rangeMeter,
    rangeMeterLeft,
    rangeMeterRight,
    rangeMeterAbility,
    screenLeft,
    screenRight,
    triggererHealth,
    triggererSequence,
    player,
    goalMeter,
    playerHealth,
    comboMeter,
    triggererDuelerSequence,
    topRightHud,
}
