/*
 * Gives a label's position, whether it is in world space, and whether it is drawn upside down.
 */
using UnityEngine;

public interface InGameLabelable {
    Vector3 LabelPosition {
        get;
    }
    bool InWorldSpace {
        get;
    }
    bool LabelUpsideDown {
        get;
    }
}
