/*
 * Reference-counted loading overlay: callers register any object as a reason, the first
 * registration shows the dialog and removing the last reason dismisses it. While shown it moves to
 * the last sibling every frame, drawing above its siblings, and cycles its text through
 * "Processing" with zero to three dots.
 */
#region

using System.Collections.Generic;
using TMPro;
using UnityEngine;

#endregion

public class LoadingDialogController : DialogController
{
    public TextMeshProUGUI loadingText;
    protected int periodCount;
    private static LoadingDialogController loadingDialogController;
    /// <summary>
    /// A HashSet, so registering the same object twice counts once and a single removal clears it.
    /// </summary>
    private static HashSet<object> loadingReasons = new HashSet<object>();

    protected override void LateUpdate()
    {
        base.LateUpdate();
        transform.SetAsLastSibling();
    }

    protected override void InfrequentLateUpdate()
    {
        if (periodCount == 0)
        {
            loadingText.text = "Processing";
        }
        else
        {
            loadingText.text += ".";
        }
        // periodCount goes 0, 1, 2, 3, 0, so the text runs "Processing", then one, two and three
        // dots, then starts over.
        periodCount = (periodCount + 1)%4;
    }

    public static void RegisterLoadingReason(object loadingReason)
    {
        loadingReasons.Add(loadingReason);
        if (loadingDialogController == null)
        {
            loadingDialogController = Get<LoadingDialogController>();
            loadingDialogController.Show();
        }
    }

    public static void UnregisterLoadingReason(object loadingReason)
    {
        loadingReasons.Remove(loadingReason);
        // Dismisses only when no reasons remain; removing an unknown reason changes nothing.
        if (loadingDialogController != null && loadingReasons.Count <= 0)
        {
            loadingDialogController.Dismiss();
            loadingDialogController = null;
        }
    }
}
