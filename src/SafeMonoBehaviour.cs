using UnityEngine;

/// <summary>
/// MonoBehaviour with a second, slower late update: InfrequentLateUpdate runs from LateUpdate at
/// most once every infrequentLateUpdateDelay seconds of real time, so it keeps running while the
/// game is paused. Subclasses that override LateUpdate must call base.LateUpdate().
/// </summary>
public class SafeMonoBehaviour : MonoBehaviour
{
	protected float infrequentLateUpdateDelay = 1f;

	private float nextInfrequentLateUpdateTime = 0f;

	protected virtual void LateUpdate()
	{
		// The first LateUpdate runs it at once, then it waits for the delay.
		if (Time.realtimeSinceStartup >= nextInfrequentLateUpdateTime)
		{
			nextInfrequentLateUpdateTime = Time.realtimeSinceStartup + infrequentLateUpdateDelay;
			InfrequentLateUpdate();
		}
	}

	protected virtual void InfrequentLateUpdate()
	{
	}
}
