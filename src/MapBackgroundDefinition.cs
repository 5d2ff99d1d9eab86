/*
 * Plain data record placing a named prefab at x/y within a region.
 */
using UnityEngine;

public class MapBackgroundDefinition
{
    public string regionNumber = null;
	public float xPosition = 0;
	public float yPosition = 0;
	public string prefabName = null;
}
