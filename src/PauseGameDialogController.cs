/*
 * Pause menu for a running level, with its four buttons wired in Start. Continue and close resume
 * through the game controller. Quit and replay each ask for confirmation first. A confirmed replay
 * ends the battle report, charges the level cost and reloads the game scene only when the charge
 * succeeds. A confirmed quit ends the report and returns to the map.
 */
using UnityEngine;
using Prime31.ZestKit;
using TMPro;
using UnityEngine.UI;

public class PauseGameDialogController : DialogController {
	public delegate void VoidParameter();
	
	public Button quitButton;
	public Button continueButton;
	public Button replayButton;
	public Button settingsButton;
	
	public void Start() 
	{
		this.replayButton.onClick.AddListener(ReplayButtonPressed);
		this.settingsButton.onClick.AddListener(SettingsButtonPressed);
		this.quitButton.onClick.AddListener(QuitButtonPressed);
		this.continueButton.onClick.AddListener(ContinueButtonPressed);
	}

	public override void Show()
	{
		// Replay stays usable unless Session.DistressLevel is set while the user's distress
		// settings are not active.
		bool replayDisabled = Session.DistressLevel && !User.Instance.DistressSettings.Active();

		this.replayButton.interactable = !replayDisabled;

		base.Show();
	}
	
	public void ContinueButtonPressed()
	{
		GameController.gameController.PauseDialogDismiss();
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.pauseDialogButtonClick);
		Dismiss();
	}
    
    /// <summary>
    /// Performs the same steps as ContinueButtonPressed.
    /// </summary>
    public void CloseButtonPressed()
    {
        GameController.gameController.PauseDialogDismiss();
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.pauseDialogButtonClick);
		Dismiss();
    }
    
    public void SettingsButtonPressed()
    {
        SettingsDialogController settingsDialogController = DialogController.Get<SettingsDialogController>();
        settingsDialogController.Show();
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.pauseDialogButtonClick);
    }
    
    public void QuitButtonPressed()
    {
        GenericDialogController.ShowDialogWithMessage("Are you sure you want to quit this level?","QUIT", QuitConfirmed);
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.pauseDialogButtonClick);
    }
    
    public void ReplayButtonPressed()
    {
  		ReplayDialogController replayDialog = DialogController.Get<ReplayDialogController>();
		// The replay dialog shows the level cost itself, so the player sees the price before
		// confirming.
		replayDialog.ShowWithMessage("Are you sure you want to replay this level?", "REPLAY", ReplayConfirmed, null, true);
		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.pauseDialogButtonClick);
    }

	public void ReplayConfirmed()
	{
		// The report is ended before the charge, so it is closed whether or not the purchase goes
		// through.
		GameController.gameController.battleReportBuilder.EndReport();
    	
		// ReplayConfirmed is passed back to MakePurchase along with EnergyPurchaseSuccess, which
		// does the scene reload.
		User.Instance.MakePurchase(Session.LevelCost, "Use Energy", true, ReplayConfirmed, null, EnergyPurchaseSuccess, true);

		MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.pauseDialogButtonClick);
	}

  	private void EnergyPurchaseSuccess() 
	{
		// The game scene loads before this dialog is dismissed.
		MonoBehaviorSingleton<SceneController>.Instance.LoadGameScene();
		GameController.playerController.playerSounds.Death();
	 	Dismiss(); 
	}
    
    public void QuitConfirmed()
    {
    	GameController.gameController.battleReportBuilder.EndReport();
		NavigationUtility.GoToMap();
		GameController.playerController.playerSounds.Death();
		Dismiss();
    }
}
