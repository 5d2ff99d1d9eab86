/*
 * Reports loading progress as a float, plus a flag for when loading is finished.
 */
using UnityEngine;

public interface Loadable {
    float Progress {
        get;
    }
    bool Loaded {
        get;
    }
}
