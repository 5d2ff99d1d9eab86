/*
 * Shows a three-star rating. On Start it hides the stars behind placeholders, then reveals them
 * one by one 0.3 s apart. After that, LateUpdate mirrors the battle report's CurrentStars. The
 * VisibleStars setter clamps to 0–3 and scales stars in or out only for the ones that changed.
 * Start runs once, so if the entrance is stopped midway, initialized stays false and LateUpdate
 * stays idle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StarUIController : MonoBehaviour 
{
	public Image[] stars;
	public Image[] hiddenStars;
	public SimpleEffectController[] starSimpleEffectControllers;

	private bool initialized;
	private BattleReportBuilder battleReportBuilder;

	private float starDelay = 0.3f;

	private int _visibleStars;
	
	public void Start() 
	{
		// Only logs an error; every loop below still indexes 0 to 2.
		if(stars == null || stars.Length != 3 || 
		   hiddenStars == null || hiddenStars.Length != 3 ||
		   starSimpleEffectControllers == null || starSimpleEffectControllers.Length != 3)
		{
			Debug.LogError("StarUIController: prefab not hooked up properly to images or animator controllers");
		}

		battleReportBuilder = GameController.gameController.battleReportBuilder;

		StartCoroutine(Entrance());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
    }

	private void OnDestroy()
	{
		StopAllCoroutines();
    }

	IEnumerator Entrance()
	{
		initialized = false;
		
		for(int i=0; i < 3; i++)
		{
			stars[i].enabled = false;
			hiddenStars[i].enabled = true;
        }

        for(int i=0; i < 3; i++)
		{
			stars[i].enabled = true;
			// Raising the count one at a time plays ScaleIn on just the star for this step.
			VisibleStars = i+1;
			yield return new WaitForSeconds(starDelay);
		}

		initialized = true;
    }
    

	private void LateUpdate()
	{
		if(!initialized)
			return;
		
		VisibleStars = battleReportBuilder.CurrentStars;
    }

	public int VisibleStars 
	{
		get
		{
			return _visibleStars;
        }
		set
        {
			value = Mathf.Clamp(value, 0, 3);
			var oldStars = _visibleStars;
			_visibleStars = value;
			if(VisibleStars > oldStars)
			{
				// New stars scale in in ascending order; removed ones scale out from the top down.
				// Going from 3 to 1 calls ScaleOut on index 2 and then index 1.
				for(int i = oldStars; i < VisibleStars; i++)
				{
                    starSimpleEffectControllers[i].ScaleIn();
				}
            }
            else if(VisibleStars < oldStars)
			{
				for(int i = oldStars - 1; i >= VisibleStars; i--)
				{
                    starSimpleEffectControllers[i].ScaleOut();
				}
            }
        }
    }
}
