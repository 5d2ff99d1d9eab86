using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows a failed request's message; retry closes the dialog and hands back to the retry delegate.
/// </summary>
public class ConnectionErrorDialogController : DialogController
{
	public TextMeshProUGUI messageText;
	public Button retryButton;

	private VoidDelegate retryDelegate;

	protected override void Awake()
	{
		base.Awake();
		retryButton.onClick.AddListener(RetryButtonPressed);
	}

	public void Show(RequestError requestError, VoidDelegate retryDelegate_)
	{
		messageText.text = requestError.dialogMessage;
		retryDelegate = retryDelegate_;
		Show();
	}

	private void RetryButtonPressed()
	{
		Dismiss();
		retryDelegate();
	}
}
