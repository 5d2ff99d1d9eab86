/*
 * Which inputs a tutorial step allows: all, left, right or none.
 */
using UnityEngine;

public enum TutorialAllowedInputs {
    all,
    left,
    right,
    none,
}
