/*
 * Shows the battle duration as time text, but only once the timer unlock level is complete. The
 * text is refreshed every 0.083 s of unscaled time.
 */
using TMPro;
using UnityEngine;

public class GameTimerUI : MonoBehaviour
{
	public TextMeshProUGUI timerText;

	private float nextUpdateTime;
	private float textUpdateInterval = 0.083f;

	public void Start()
	{
		timerText.gameObject.SetActive( User.Instance.LevelProgress( PlayerConstants.timerUnlockLevel ).Completed );
	}

	public void LateUpdate()
	{
		if(!timerText.isActiveAndEnabled)
			return;

		// Unscaled time keeps the refresh rate steady while the game's time scale changes.
		if(Time.unscaledTime > nextUpdateTime )
		{
			nextUpdateTime = Time.unscaledTime + textUpdateInterval;
			timerText.text = StringUtility.FormatAsTime(GameController.gameController.battleReportBuilder.report.battleDuration);
		}
	}
}
