using UnityEngine;
using System.Collections;

/// <summary>
/// Small UI effects on its object: fade in, hold and fade out through a CanvasGroup, or scale in
/// and out.
/// </summary>
public class SimpleEffectController : MonoBehaviour
{
	public float effectDuration = 0.25f;
	public float holdDuration = 1f;

	private CanvasGroup canvasGroup;

	public void FadeInOut()
	{
		if (canvasGroup == null)
			canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null)
			canvasGroup = gameObject.AddComponent<CanvasGroup>();

		Play(FadeInOutEnumerator());
	}

	public void ScaleIn()
	{
		Play(ScaleEnumerator(0f, 1f));
	}

	public void ScaleOut()
	{
		Play(ScaleEnumerator(1f, 0f));
	}

	private void Play(IEnumerator effect)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(effect);
	}

	private IEnumerator FadeInOutEnumerator()
	{
		yield return Lerp(value => canvasGroup.alpha = value, 0f, 1f);
		float holdEndTime = Time.unscaledTime + holdDuration;
		while (Time.unscaledTime < holdEndTime)
			yield return null;
		yield return Lerp(value => canvasGroup.alpha = value, 1f, 0f);
	}

	private IEnumerator ScaleEnumerator(float from, float to)
	{
		yield return Lerp(value => transform.localScale = Vector3.one * value, from, to);
	}

	/// <summary>
	/// Runs on unscaled time, so the HUD keeps animating during slow motion and pauses.
	/// </summary>
	private IEnumerator Lerp(System.Action<float> apply, float from, float to)
	{
		float startTime = Time.unscaledTime;
		float progress = 0f;
		while (progress < 1f)
		{
			progress = effectDuration > 0f ? (Time.unscaledTime - startTime) / effectDuration : 1f;
			apply(Mathf.Lerp(from, to, progress));
			yield return null;
		}
	}
}
