/*
 * Defines commands the server sends back with a response batch; RequestQueue holds each one until
 * CanExecute is true and then runs it once. A command with no availableScenes runs in any scene,
 * and otherwise runs only while the current scene is listed. The implementations either store
 * bundle info on the user or enqueue a dialog on ExecuteQueue rather than showing it directly.
 */
using System.Collections.Generic;

public abstract class ServerCommand
{
    /// <summary>
    /// Null means the command has no scene restriction.
    /// </summary>
    public HashSet<string> availableScenes;
    public abstract void Execute();

    public virtual bool CanExecute
    {
        get
        {
            if(availableScenes == null || availableScenes.Contains(SceneController.Instance.CurrentScene))
            {
                return true;
            }
            return false;
        }
    }
}

// Implementations

public class BundleInfoServerCommand : ServerCommand
{
    public BundleInfo bundleInfo;
    
    public override void Execute()
    {
        User.Instance.BundleInfo = bundleInfo;
    }
}

public class GenericDialogCommand : ServerCommand
{
    public string prefab;
    public bool closeEnabled;
    public string infoText;
    public string buttonText;
    public string url;
    public override void Execute()
    {
        // Falls back to the default controller when none is found for the named prefab.
        GenericDialogController genericDialogMessageController = DialogController.Get<GenericDialogController>(prefab);
        if(genericDialogMessageController == null)
        {
            genericDialogMessageController = DialogController.Get<GenericDialogController>();
        }
        ExecuteQueue.Instance.Enqueue(new DialogExecutable(genericDialogMessageController, delegate() {
            genericDialogMessageController.ShowWithCommand(this);
        }));
    }
}

public class LoginReminderCommand : ServerCommand
{
    public Dictionary<string, string> texts;
    public override void Execute()
    {
        GenericDialogController genericDialogConfirmController = DialogController.Get<GenericDialogController>();
        // The dialog is built only when the queue runs this action. Its button opens the account
        // info dialog and then dismisses the reminder.
        VoidDelegate action = delegate() {
            VoidDelegate onOkay = delegate() {
                DialogController.Get<AccountInfoDialogController>().Show();
                genericDialogConfirmController.Dismiss();
            };
            genericDialogConfirmController.ShowWithMessage(texts.ValueForKey("title"), texts.ValueForKey("button"), onOkay);
        };
        ExecuteQueue.Instance.Enqueue(new DialogExecutable(genericDialogConfirmController, action));
    }
}

public class RateServerCommand : ServerCommand
{
    public Dictionary<string, string> texts;
    public string prefabName;
    public override void Execute()
    {
        RateDialogController rateDialogController = DialogController.Get<RateDialogController>(prefabName);
        VoidDelegate action = delegate() {
            // Passes the whole command so the dialog can read its texts.
            rateDialogController.ShowWithRateServerCommand(this);
        };
        ExecuteQueue.Instance.Enqueue(new DialogExecutable(rateDialogController, action));
    }
}
