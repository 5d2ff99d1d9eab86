using System.Collections;
using UnityEngine;

/// <summary>
/// The map camera. While enabled it moves to a position kept within the viewable area, which is
/// centred on the origin.
/// </summary>
public class CameraMapController : MonoBehaviour
{
	public Vector2 ViewableArea { get; set; }
	public bool Enabled { get; set; }

	/// <summary>
	/// A duration of 0 moves the camera at once.
	/// </summary>
	public void MoveToPosition(Vector3 position, float duration)
	{
		if (!Enabled)
		{
			return;
		}
		position.x = Mathf.Clamp(position.x, -ViewableArea.x / 2f, ViewableArea.x / 2f);
		position.y = Mathf.Clamp(position.y, -ViewableArea.y / 2f, ViewableArea.y / 2f);
		StopAllCoroutines();
		StartCoroutine(Move(position, duration));
	}

	private IEnumerator Move(Vector3 position, float duration)
	{
		Vector3 start = transform.position;
		for (float time = 0f; time < duration; time += Time.deltaTime)
		{
			transform.position = Vector3.Lerp(start, position, time / duration);
			yield return null;
		}
		transform.position = position;
	}
}
