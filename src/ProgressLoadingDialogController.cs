/*
 * Loading overlay that persists across scenes and is not taken from the object pool. Show displays
 * the splash only on the title scene or when no scene is set, resets the bar to zero, and sets the
 * update delay to 2 seconds. On each slow update the status text steps through its dots and a
 * random flavor line is picked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Prime31.ZestKit;

public class ProgressLoadingDialogController : DialogController 
{
	public TextMeshProUGUI loadingText;
	
	protected int periodCount = 0;

	public GameObject splashGameObject;

	public TextMeshProUGUI flavorText;

	public FillBarController fillBarController;

	public override void Show ()
	{
		this.splashGameObject.SetActive(MonoBehaviorSingleton<SceneController>.Instance.CurrentScene == "Title" || MonoBehaviorSingleton<SceneController>.Instance.CurrentScene == null);
		this.infrequentLateUpdateDelay = 2f;
		this.SetProgress(0f);
		base.Show();
	}

	protected override void InfrequentLateUpdate ()
	{
		base.InfrequentLateUpdate ();
		
		if (this.periodCount == 0)
		{
			this.loadingText.text = "Processing";
		}
		else
		{
			this.loadingText.text += ".";
		}
		
		// Cycles 0 to 3: at 0 the text resets to "Processing", and at 1, 2 and 3 a dot is
		// appended, so it reads up to "Processing..." before resetting.
		this.periodCount = (this.periodCount + 1) % 4;

		if (GameConstants.flavorStrings == null || GameConstants.flavorStrings.Count == 0)
		{
			this.flavorText.gameObject.SetActive(false);
			return;
		}

		// The integer overload's upper bound is exclusive, so the index is always within the list.
		this.flavorText.text = GameConstants.flavorStrings[UnityEngine.Random.Range(0, GameConstants.flavorStrings.Count)];
	}

	public void SetProgress(float progress, bool lerp = false)
	{
		// Changes ease over 0.5 seconds when lerp is true.
		this.fillBarController.SetPercentFilled(progress, lerp, 0.5f);
	}

	public override bool PersistsBetweenScenes
	{
		get
		{
			return true;
		}
	}

	public override bool UsesGameObjectPool
	{
		get
		{
			return false;
		}
	}
}
