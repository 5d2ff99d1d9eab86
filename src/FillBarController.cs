using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar filled from 0 to 1, either at once or moving to the new fill over a duration.
/// </summary>
public class FillBarController : MonoBehaviour
{
	public Image fillImage;

	private float targetPercent;
	private float fillSpeed;

	public void SetPercentFilled(float percent, bool lerp, float duration)
	{
		targetPercent = percent;
		if (lerp)
		{
			// Reaches the new fill in duration seconds.
			fillSpeed = Mathf.Abs(percent - fillImage.fillAmount) / duration;
		}
		else
		{
			fillImage.fillAmount = percent;
		}
	}

	private void Update()
	{
		fillImage.fillAmount = Mathf.MoveTowards(fillImage.fillAmount, targetPercent, fillSpeed * Time.deltaTime);
	}
}
