/*
 * Targets a tutorial highlight can frame; the members and their order match TutorialLabelType one
 * for one.
 */
using UnityEngine;

public enum TutorialHighlightType {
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
