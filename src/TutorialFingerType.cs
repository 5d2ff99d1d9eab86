/*
 * Where a tutorial finger points: none, previous, left or right.
 */
using UnityEngine;

public enum TutorialFingerType {
    none,
    previous,
    left,
    right,
}
