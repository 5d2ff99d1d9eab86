/*
 * Keeps an object's x inside the camera's view around the player. Each LateUpdate it returns to
 * its starting x, unless its span of width size would cross the camera's left or right edge; then
 * it is moved to sit just inside that edge. Reset, run from Start and at FirstReset priority,
 * records the starting x.
 */
using System.Collections.Generic;
using UnityEngine;

public class StayWithinDistanceToPlayer : MonoBehaviour, PrioritizedResettable
{
	public float size = 3.0f;
	private float startingX;

	void Start()
	{
		Reset();
	}

	void Reset()
	{
		startingX = transform.position.x;
	}

	void LateUpdate()
	{
		float innerRangeLast = startingX - size / 2.0f;
		float innerRangeNext = startingX + size / 2.0f;
		float cameraOuterRangeLast = GameController.playerController.CachedPosition.x - CameraConstants.HalfWidth;
		float cameraOuterRangeNext = GameController.playerController.CachedPosition.x + CameraConstants.HalfWidth;

		float nextX = startingX;
		// Example: startingX 0, size 3, player x 10 and HalfWidth 5 give a span from -1.5 to 1.5
		// against a camera edge of 5, so nextX becomes 6.5.
		if ( innerRangeLast < cameraOuterRangeLast )
		{
			nextX = cameraOuterRangeLast + size / 2.0f;
		}
		else if ( innerRangeNext > cameraOuterRangeNext )
		{
			nextX = cameraOuterRangeNext - size / 2.0f;
		}

		transform.position = new Vector3( nextX, transform.position.y, transform.position.z );
	}

	public Dictionary<ResetPriority, VoidReset> PrioritizedResetFunctions()
	{
		Dictionary<ResetPriority, VoidReset> functions = new Dictionary<ResetPriority, VoidReset>();
			
		functions.Add( ResetPriority.FirstReset, Reset );
		
		return functions;
	}
}
