/*
 * Lets an object report whether storing should be skipped on a scene transition.
 */
using UnityEngine;

public interface PreventStoreOnSceneTransition {
    bool PreventStoreOnSceneTransition { get; }
}
