using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// The toast beside the quest button: shows a finished quest's text for a few seconds.
/// </summary>
public class QuestButtonToasterController : MonoBehaviour
{
	public TextMeshProUGUI toastText;
	public float showDuration = 3f;

	public bool Showing { get; private set; }

	private void Awake()
	{
		toastText.gameObject.SetActive(false);
	}

	public void Show(string text)
	{
		toastText.text = text;
		StartCoroutine(ShowCoroutine());
	}

	private IEnumerator ShowCoroutine()
	{
		Showing = true;
		toastText.gameObject.SetActive(true);
		yield return new WaitForSeconds(showDuration);
		toastText.gameObject.SetActive(false);
		Showing = false;
	}
}
