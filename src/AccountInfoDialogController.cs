using UnityEngine.UI;
using TMPro;

/// <summary>
/// The player's account: signs in with the platform's network (or Facebook) and links the profile,
/// gets a transfer token for moving to another device, and uses a token from the old device.
/// </summary>
public class AccountInfoDialogController : DialogController
{
	public TextMeshProUGUI accountText;
	public TextMeshProUGUI statusText;
	public TextMeshProUGUI transferTokenText;
	public TMP_InputField transferTokenInputField;
	public Button signInButton;
	public Button facebookButton;
	public Button getTransferTokenButton;
	public Button useTransferTokenButton;
	public Button closeButton;

	protected override void Awake()
	{
		base.Awake();
		signInButton.onClick.AddListener(SignInButtonPressed);
		facebookButton.onClick.AddListener(FacebookButtonPressed);
		getTransferTokenButton.onClick.AddListener(GetTransferTokenButtonPressed);
		useTransferTokenButton.onClick.AddListener(UseTransferTokenButtonPressed);
		closeButton.onClick.AddListener(Dismiss);
	}

	public override void Show()
	{
		accountText.text = string.Format("Player {0}", User.Instance.id);
		statusText.text = string.Empty;
		transferTokenText.text = string.Empty;
		base.Show();
	}

	private void SignInButtonPressed()
	{
		Network.LoginForPlatform(OnLoginResponded, true);
	}

	private void FacebookButtonPressed()
	{
		Network.LogInForId(NetworkId.facebook, OnLoginResponded, true);
	}

	private void OnLoginResponded(bool success)
	{
		statusText.text = success ? "Signed in" : "Sign in failed";
	}

	private void GetTransferTokenButtonPressed()
	{
		GetTransferTokenCommand command = new GetTransferTokenCommand();
		command.OnServerResponded += OnGetTransferTokenResponded;
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(command, true);
	}

	private void OnGetTransferTokenResponded(RequestCommand requestCommand, RequestResponse response)
	{
		if (response.success)
		{
			transferTokenText.text = (response as GetTransferTokenResponse).transferToken;
		}
	}

	/// <summary>
	/// On success the command clears the saved preferences, saves the token's account and restarts
	/// the session from the Title scene.
	/// </summary>
	private void UseTransferTokenButtonPressed()
	{
		UseTransferTokenCommand command = new UseTransferTokenCommand();
		command.transferToken = transferTokenInputField.text;
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(command, true);
	}
}
