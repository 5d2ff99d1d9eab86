/*
 * Contract for tappable objects: press and release callbacks, a click callback, a movement
 * tolerance and a camera-lock flag.
 */
using UnityEngine;

public interface Clickable {
    void ButtonUp();
    void ButtonDown();
    void Clicked();
    float MaxTouchMovedDistance();
    bool LocksCameraMovement();
}
