using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A vertical list whose cells come from its scrollDelegate. The cells sit under content, one
/// below the other, each as tall as the delegate's CellSize; scrolling moves content.
/// </summary>
public class ScrollView : MonoBehaviour
{
	public Transform content;
	public IScrollDelegate scrollDelegate;

	private List<GameObject> cells = new List<GameObject>();

	/// <summary>
	/// Returns the old cells to the pool and asks the delegate for every cell again.
	/// </summary>
	public void RefreshCells()
	{
		foreach (GameObject cell in cells)
		{
			MonoBehaviorSingleton<GameObjectPool>.Instance.Store(cell);
		}
		cells.Clear();
		float offset = 0f;
		for (int i = 0; i < scrollDelegate.CellCount; i++)
		{
			GameObject cell = scrollDelegate.CreateCellAtIndex(i);
			cell.transform.SetParent(content, false);
			cell.transform.localPosition = new Vector3(0f, -offset, 0f);
			offset += scrollDelegate.CellSize(i);
			cells.Add(cell);
		}
	}

	/// <summary>
	/// Scrolls so that the cell at index is at the top.
	/// </summary>
	public void SetPositionToIndex(int index)
	{
		float offset = 0f;
		for (int i = 0; i < index && i < cells.Count; i++)
		{
			offset += scrollDelegate.CellSize(i);
		}
		content.localPosition = new Vector3(content.localPosition.x, offset, content.localPosition.z);
	}

	public T ComponentForIndex<T>(int index) where T : Component
	{
		if (index < 0 || index >= cells.Count)
		{
			return null;
		}
		return cells[index].GetComponent<T>();
	}
}
