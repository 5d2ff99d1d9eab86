/*
 * Map object that loads the Home scene when clicked. It shows no press feedback, does not lock
 * camera movement, and uses the shared map click distance.
 */
using UnityEngine;

public class WorldMapHomeController : MonoBehaviour, Clickable {
    #region Clickable
    void Clickable.Clicked() {
        MonoBehaviorSingleton<SceneController>.Instance.LoadLevel("Home");
    }
    void Clickable.ButtonUp() {}
    void Clickable.ButtonDown() {}
    float Clickable.MaxTouchMovedDistance() {
        return MapConstants.Instance.maxClickTouchMovedDistance;
    }
    bool Clickable.LocksCameraMovement() {
        return false;
    }
    #endregion
}
