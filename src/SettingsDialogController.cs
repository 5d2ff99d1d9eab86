using UnityEngine.UI;
using TMPro;

/// <summary>
/// Turns sound and music on or off: the user's settings change, are applied to the sound
/// controller and are synced with the server.
/// </summary>
public class SettingsDialogController : DialogController
{
	public TextMeshProUGUI soundText;
	public TextMeshProUGUI musicText;
	public Button soundButton;
	public Button musicButton;
	public Button closeButton;

	protected override void Awake()
	{
		base.Awake();
		soundButton.onClick.AddListener(SoundButtonPressed);
		musicButton.onClick.AddListener(MusicButtonPressed);
		closeButton.onClick.AddListener(Dismiss);
	}

	public override void Show()
	{
		RefreshTexts();
		base.Show();
	}

	private void SoundButtonPressed()
	{
		User.Instance.settings.soundEnabled = !User.Instance.settings.soundEnabled;
		SettingsChanged();
	}

	private void MusicButtonPressed()
	{
		User.Instance.settings.musicEnabled = !User.Instance.settings.musicEnabled;
		SettingsChanged();
	}

	private void SettingsChanged()
	{
		User.Instance.RefreshUserSettings();
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(new SyncUserSettingsCommand(), true);
		RefreshTexts();
	}

	private void RefreshTexts()
	{
		soundText.text = User.Instance.settings.soundEnabled ? "SOUND ON" : "SOUND OFF";
		musicText.text = User.Instance.settings.musicEnabled ? "MUSIC ON" : "MUSIC OFF";
	}
}
