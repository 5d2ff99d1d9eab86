/*
 * Vertical anchoring: top, middle or bottom.
 */
using UnityEngine;

public enum VerticalAnchor {
    top,
    middle,
    bottom,
}
