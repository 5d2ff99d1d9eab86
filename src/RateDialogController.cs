/*
 * Rating prompt driven by a server command whose texts dictionary supplies the title and button
 * labels. Each star sends its rating. The cancel, never and rate buttons are optional and send
 * rating 0 with their own flags. Any choice queues a RateCommand and dismisses the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RateDialogController : DialogController
{
	public Button[] starButtons;
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI cancelText;
	public TextMeshProUGUI neverText;
	public TextMeshProUGUI rateText;
	public Button cancelButton;
	public Button neverButton;
	public Button rateButton;
	private RateServerCommand rateServerCommand;

	public void ShowWithRateServerCommand(RateServerCommand command)
	{
		this.rateServerCommand = command;
		for (int i = 0; i < this.starButtons.Length; ++i)
		{
			// Listeners are cleared first so a reused dialog does not stack earlier closures and
			// queue several commands per click.
			this.starButtons[i].onClick.RemoveAllListeners();
			// Copied into a local so each closure keeps its own value; the loop variable is
			// shared, so capturing it would give every star the array length. Star index 0 sends
			// rating 1.
			int rating = i + 1;
			this.starButtons[i].onClick.AddListener(() => RateButtonClicked(rating, false, false, false));
		}
		
		this.titleText.text = this.rateServerCommand.texts.ValueForKey("title");
		
		if (this.cancelButton != null)
		{
			this.cancelButton.onClick.RemoveAllListeners();
			// Flags are cancelled, never and rateWithButton: cancel sends (true, false, false),
			// never sends (true, true, false) and rate sends (false, false, true).
			this.cancelButton.onClick.AddListener(() => RateButtonClicked(0, true, false, false));
			this.cancelText.text = this.rateServerCommand.texts.ValueForKey("cancel");
		}
		
		if (this.neverButton != null)
		{
			this.neverButton.onClick.RemoveAllListeners();
			this.neverButton.onClick.AddListener(() => RateButtonClicked(0, true, true, false));
			this.neverText.text = this.rateServerCommand.texts.ValueForKey("never");
		}
		
		if (this.rateButton != null)
		{
			this.rateButton.onClick.RemoveAllListeners();
			this.rateButton.onClick.AddListener(() => RateButtonClicked(0, false, false, true));
			this.rateText.text = this.rateServerCommand.texts.ValueForKey("rate");
		}
		
		Show();
	}

	public void RateButtonClicked(int rating, bool cancelled, bool never, bool rateWithButton)
	{
		RateCommand rateCommand = new RateCommand();
		rateCommand.rating = rating;
		rateCommand.cancelled = cancelled;
		rateCommand.never = never;
		rateCommand.rateWithButton = rateWithButton;
		MonoBehaviorSingleton<RequestQueue>.Instance.AddRequest(rateCommand, true);
		
		Dismiss();
	}
}
