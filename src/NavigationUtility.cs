/// <summary>
/// Scene changes between the maps.
/// </summary>
public static class NavigationUtility
{
	/// <summary>
	/// The world map, or the regional map while the world map is locked.
	/// </summary>
	public static void GoToMap()
	{
		if (Session.WorldMapLocked)
		{
			GoToRegionalMap();
		}
		else
		{
			MonoBehaviorSingleton<SceneController>.Instance.LoadLevel(Scenes.WorldMap);
		}
	}

	/// <summary>
	/// The map of Session.RegionDefinition.
	/// </summary>
	public static void GoToRegionalMap()
	{
		MonoBehaviorSingleton<SceneController>.Instance.LoadLevel(Scenes.RegionalMap);
	}
}
