using UnityEngine;

/// <summary>
/// A store cell; Refresh redraws it from its offer.
/// </summary>
public abstract class StoreCellController : MonoBehaviour
{
	public abstract void Refresh();
}
