/*
 * Dialog that explains why a region is locked. Assigning RegionDefinition rewrites the message,
 * and both buttons simply dismiss the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegionLockedDialogController : DialogController {
    public Text messageText;
    public Button closeButton;
    public Button areaButton;

    private RegionDefinition _regionDefinition;

	protected override void Awake() {
        base.Awake();
        Reset();
	}
    /// <summary>
    /// Listeners are cleared before Dismiss is added, so repeated Resets do not stack duplicate
    /// handlers.
    /// </summary>
    public override void Reset() {
        base.Reset();
        areaButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        areaButton.onClick.AddListener(Dismiss);
        closeButton.onClick.AddListener(Dismiss);
    }
    public RegionDefinition RegionDefinition {
        get {
            return _regionDefinition;
        }
        // The value must be non-null, because SetLockedText reads it immediately.
        set {
            _regionDefinition = value;

            SetLockedText();
        }
    }
    /// <summary>
    /// Starts with the fallback message. It switches to the locking level's displayName only when a
    /// locking level exists and the region is still locked.
    /// </summary>
    private void SetLockedText() {
        messageText.text = "No requirements set or unlocked";
        
        if (RegionDefinition.LockingLevelDefinition == null || RegionDefinition.Unlocked) {
            return;
        } else {
            messageText.text = RegionDefinition.LockingLevelDefinition.displayName;
        }
    }
}
