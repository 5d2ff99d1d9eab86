using UnityEngine;

/// <summary>
/// Map tuning, the asset Resources/MapConstants: the world map's size in world units and how far a
/// touch may move (in pixels) and still count as a click.
/// </summary>
public class MapConstants : ScriptableObject
{
	public float worldMapWidth;
	public float worldMapHeight;
	public float maxClickTouchMovedDistance;

	private static MapConstants instance;

	public static MapConstants Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (MapConstants)Resources.Load("MapConstants", typeof(MapConstants));
			}
			return instance;
		}
	}
}
