/*
 * Describes a highlight box: its size, alignment, position, circle or rectangle shape, world or
 * screen space, and margins. Utility.LabelPosition places labels from these values.
 */
using UnityEngine;

public interface InGameHighlightable {
    Vector2 HighlightSize {
        get;
    }
    Vector2 HighlightAlignment {
        get;
    }
    Vector3 HighlightPosition {
        get;
    }
    bool UseCircle {
        get;
    }
    bool InWorldSpace {
        get;
    }
    RectOffset Margins {
        get;
    }
}
