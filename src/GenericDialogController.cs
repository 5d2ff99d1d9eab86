using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// A message with one confirm button and, where allowed, a close button. Either button dismisses
/// the dialog after calling its delegate.
/// </summary>
public class GenericDialogController : DialogController
{
	public TextMeshProUGUI messageText;
	public TextMeshProUGUI buttonText;
	public Button confirmButton;
	public Button closeButton;

	private VoidDelegate confirmDelegate;
	private VoidDelegate cancelDelegate;

	protected override void Awake()
	{
		base.Awake();
		confirmButton.onClick.AddListener(ConfirmButtonPressed);
		closeButton.onClick.AddListener(CloseButtonPressed);
	}

	public static void ShowDialogWithMessage(string message, string buttonTitle, VoidDelegate confirmDelegate = null, VoidDelegate cancelDelegate = null)
	{
		DialogController.Get<GenericDialogController>().ShowWithMessage(message, buttonTitle, confirmDelegate, cancelDelegate);
	}

	public void ShowWithMessage(string message, string buttonTitle, VoidDelegate confirmDelegate_, VoidDelegate cancelDelegate_ = null, bool closeEnabled = true)
	{
		messageText.text = message;
		buttonText.text = buttonTitle;
		confirmDelegate = confirmDelegate_;
		cancelDelegate = cancelDelegate_;
		closeButton.gameObject.SetActive(closeEnabled);
		Show();
	}

	/// <summary>
	/// A dialog the server sent; its button opens the command's url when it has one.
	/// </summary>
	public void ShowWithCommand(GenericDialogCommand command)
	{
		VoidDelegate openUrl = null;
		if (!string.IsNullOrEmpty(command.url))
		{
			openUrl = () => Application.OpenURL(command.url);
		}
		ShowWithMessage(command.infoText, command.buttonText, openUrl, null, command.closeEnabled);
	}

	private void ConfirmButtonPressed()
	{
		if (confirmDelegate != null)
		{
			confirmDelegate();
		}
		Dismiss();
	}

	private void CloseButtonPressed()
	{
		if (cancelDelegate != null)
		{
			cancelDelegate();
		}
		Dismiss();
	}
}
