/*
 * Times how long it takes to add to the position through the transform property, compared with
 * doing the same through a Transform reference stored once in Start, and logs the ratio of the two
 * totals every five seconds.
 */
using UnityEngine;
 
public class  CachedTransformSanity : MonoBehaviour {

	float transformTime;
	float cachedTransformTime;

	float nextPrintResultTime;
	float printDelayDuration = 5f;

	Transform cachedTransform;
  
	void Start () {
		cachedTransform = transform;
	}

	void FixedUpdate () {
		float timeStart = Time.realtimeSinceStartup;
		// Adding a zero vector leaves the object where it is, so only the cost of reading and
		// assigning the position is measured.
		transform.position += Vector3.zero;
		transformTime += Time.realtimeSinceStartup - timeStart;

		timeStart = Time.realtimeSinceStartup;
		cachedTransform.position += Vector3.zero;
		cachedTransformTime += Time.realtimeSinceStartup - timeStart;
	}

    public void LateUpdate() {
        if (Time.time > nextPrintResultTime) {
            PrintResults();
            nextPrintResultTime = Time.time + printDelayDuration;
        }
    }

    public void PrintResults() {
    	// A value above 1 means the uncached access took longer in total.
    	Debug.Log ("Time/Cached Time: " + (transformTime) / (cachedTransformTime));
    }
}
