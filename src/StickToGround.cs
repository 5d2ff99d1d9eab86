/*
 * Keeps the object at ground height by setting its world y to zero in LateUpdate, after other
 * updates have moved it that frame.
 */
using UnityEngine;

public class StickToGround : MonoBehaviour {

    Transform cachedTransform;
    
    void Start () {
    	cachedTransform = transform;
    }
    
    void LateUpdate () {
    	if (cachedTransform.position.y != 0) {
	    	float newY = 0;
	    	cachedTransform.position = new Vector3(cachedTransform.position.x, newY, cachedTransform.position.z);
    	}
    }
}
