/// <summary>
/// Sets off one small UI screen shake each time shakeTrigger is set, then clears it.
/// </summary>
public class ScreenShakeTriggerer : UnityEngine.MonoBehaviour {
	public bool shakeTrigger = false;

	public void LateUpdate() {
		if (shakeTrigger) {
			DialogController.CameraEffectsController.RegisterShakeIntensity(EffectData.uiSmallShake);
			shakeTrigger = false;
		}
	}
}
