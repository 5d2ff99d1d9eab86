/*
 * Times four ways of moving the object each physics step: adding to position through the transform
 * property, the same through a Transform stored in Start, and Translate on each. The real time of
 * each way goes into its own running total. Every five seconds it logs three ratios and the four
 * raw totals.
 */
using UnityEngine;
 
public class  TransformPositionSanity : MonoBehaviour {

	float transformTime;
	float transformTranslateTime;

	float cachedTransformTime;
	float cachedTransformTranslateTime;

	Vector3 offset = new Vector3(0.1f, 0.2f, 0.3f);

	float nextPrintResultTime;
	float printDelayDuration = 5f;

	Transform cachedTransform;
  
	void Start () {
		cachedTransform = transform;
	}

	void FixedUpdate () {
		float timeStart = Time.realtimeSinceStartup;
		// Each timed call moves the object by offset, so it moves four times per step and drifts
		// while being measured.
		transform.position += offset;
		transformTime += Time.realtimeSinceStartup - timeStart;

		timeStart = Time.realtimeSinceStartup;
		cachedTransform.position += offset;
		cachedTransformTime += Time.realtimeSinceStartup - timeStart;

		timeStart = Time.realtimeSinceStartup;
		// Translate with no Space argument moves along the object's local axes.
		transform.Translate(offset);
		transformTranslateTime += Time.realtimeSinceStartup - timeStart;

		timeStart = Time.realtimeSinceStartup;
		cachedTransform.Translate(offset);
		cachedTransformTranslateTime += Time.realtimeSinceStartup - timeStart;
	}

    public void LateUpdate() {
        if (Time.time > nextPrintResultTime) {
            PrintResults();
            nextPrintResultTime = Time.time + printDelayDuration;
        }
    }

    public void PrintResults() {
    	// A ratio above 1 means the first method took longer in total than the second.
    	Debug.Log ("Position/Translate: " + (transformTime) / (transformTranslateTime) + ", CachedPosition/CachedTranslate: " + (cachedTransformTime) / (cachedTransformTranslateTime) + ", Position/CachedTranslate: " + (transformTime) / (cachedTransformTranslateTime));
    	Debug.Log ("Position: " + transformTime + ", Cached Position: " + cachedTransformTime + ", Translate: " + transformTranslateTime + ", Cached Translate: " + cachedTransformTranslateTime);
    }
}
