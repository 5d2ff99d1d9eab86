using UnityEngine;
using System.Collections;

/// <summary>
/// Tints an actor's renderers: a flash jumps to a colour and fades back to the base tint, which
/// effects such as a freeze can hold.
/// </summary>
public class FlashComponent : MonoBehaviour
{
	public Color baseColor = Color.black;
	public float baseFlashAmount;
	public bool flashing;

	private Color defaultFlashColor = Color.white;
	private Renderer[] renderers;

	private void Awake()
	{
		renderers = GetComponentsInChildren<Renderer>();
	}

	public void ResetToBase()
	{
		StopAllCoroutines();
		flashing = false;
		SetFlash(baseColor, baseFlashAmount);
	}

	public void StartFlash()
	{
		StartFlash(defaultFlashColor, 0f, 0.25f, 1f);
	}

	/// <summary>
	/// Shows the colour at the given amount, holds it, then fades back to the base over fadeDuration.
	/// </summary>
	public void StartFlash(Color color, float holdDuration, float fadeDuration, float amount)
	{
		StopAllCoroutines();
		StartCoroutine(Flash(color, holdDuration, fadeDuration, amount));
	}

	private IEnumerator Flash(Color color, float holdDuration, float fadeDuration, float amount)
	{
		flashing = true;
		SetFlash(color, amount);
		if (holdDuration > 0f)
			yield return new WaitForSeconds(holdDuration);

		float startTime = Time.time;
		float progress = 0f;
		while (progress < 1f)
		{
			yield return null;
			progress = fadeDuration > 0f ? (Time.time - startTime) / fadeDuration : 1f;
			SetFlash(Color.Lerp(color, baseColor, progress), Mathf.Lerp(amount, baseFlashAmount, progress));
		}
		flashing = false;
	}

	private void SetFlash(Color color, float amount)
	{
		foreach (Renderer flashRenderer in renderers)
		{
			flashRenderer.material.SetColor("_FlashColor", color);
			flashRenderer.material.SetFloat("_FlashAmount", amount);
		}
	}
}
