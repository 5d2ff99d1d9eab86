/*
 * Checks the GameObjectPool singleton against Unity's own tag search. Each physics step it times
 * three searches for one tag and adds each to a running total: GameObject.FindGameObjectsWithTag,
 * a FindByTag call that fetches the singleton on every call, and a FindByTag call through a
 * reference fetched at the start of that step. Every two seconds LateUpdate logs the speed ratios.
 * It then compares pooled and Unity counts for every tag, and also reports pooled objects that are
 * not active.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class GameObjectPoolSanity : MonoBehaviour {

	float unityTime;
	float fastObjectPoolTime;
    float fastCachedObjectPoolTime;

	float nextPrintResultTime;
	float printDelayDuration = 2f;

	string findTag = "Enemy";
	/// <summary>
	/// Number of timed rounds per physics step.
	/// </summary>
	int iter = 1;

	GameObjectPool objectPool;

    public void FixedUpdate() {
		UpdateFindTimes();   	
    }

    public void LateUpdate() {
        if (Time.time > nextPrintResultTime) {
      		PrintFindByTagTimeCheck();
            PrintFindByTagCountCheck();
            PrintGameObjectPoolActiveCheck();
            nextPrintResultTime = Time.time + printDelayDuration;
        }
    }

    void UpdateFindTimes() {
    	// Refetched every step, so the cached timing saves only the Instance lookup inside each
    	// call.
    	objectPool = MonoBehaviorSingleton<GameObjectPool>.Instance;
		
		for (int i = 0; i < iter; i++) {
			float timeStart = Time.realtimeSinceStartup;
			GameObject.FindGameObjectsWithTag(findTag);
			unityTime += Time.realtimeSinceStartup - timeStart;

			timeStart = Time.realtimeSinceStartup;
			MonoBehaviorSingleton<GameObjectPool>.Instance.FindByTag(findTag);
			fastObjectPoolTime += Time.realtimeSinceStartup - timeStart;

			timeStart = Time.realtimeSinceStartup;
			objectPool.FindByTag(findTag);
			fastCachedObjectPoolTime += Time.realtimeSinceStartup - timeStart;
		}
    }

    bool PrintFindByTagCountCheck() {
		foreach (string tag in Tags.AllTags()) {
			int fastObjectPoolCount = MonoBehaviorSingleton<GameObjectPool>.Instance.FindByTag(tag).Count;
			int unityCount = GameObject.FindGameObjectsWithTag(tag).Length;
			// A pool count of zero is not reported, so only tags the pool holds objects for are
			// compared.
			if (fastObjectPoolCount != unityCount && fastObjectPoolCount != 0) {
				Debug.LogError ("Inconsistent object counts found for tag: " + tag + ", GameObjectPool: " + fastObjectPoolCount + ",  GameObject.FindByTag: " + unityCount);
			}
		}

		return false;
    }

    void PrintFindByTagTimeCheck() {
    	Debug.Log ("Unity/Fast: " + (unityTime / fastObjectPoolTime) + ", Unity/CachedFast: " + (unityTime / fastCachedObjectPoolTime));
    }

    void PrintGameObjectPoolActiveCheck() {
		foreach (string tag in Tags.AllTags()) {
			HashSet<GameObject> instances = MonoBehaviorSingleton<GameObjectPool>.Instance.FindByTag(tag);
			int inactiveCount = 0;
			foreach (GameObject instance in instances) {
				// An object counts as inactive if it or any of its parents is disabled.
				if (!(instance.activeInHierarchy && instance.activeSelf)) {
					inactiveCount++;
				}
			}
			if (inactiveCount > 0) {
				Debug.LogError ("Found " + inactiveCount + " " + tag + " objects that are inactive in the GameObjectPool");
			}
		}
    }
}
