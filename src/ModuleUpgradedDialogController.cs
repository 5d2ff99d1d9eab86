/*
 * Minimal dialog that dismisses itself when its continue button is pressed, with the listener
 * added once in Awake.
 */
#region

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

#endregion

public class ModuleUpgradedDialogController : DialogController
{
    public Button continueButton;

    protected override void Awake()
    {
        base.Awake();
        continueButton.onClick.AddListener(OnContinueButtonPressed);
    }

    private void OnContinueButtonPressed()
    {
        Dismiss();
    }
}
