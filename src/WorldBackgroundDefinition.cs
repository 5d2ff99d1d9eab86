/*
 * Position and prefab name for one world map background piece, which WorldMapController places.
 */
using UnityEngine;

public class WorldBackgroundDefinition {
    public float xPosition;
    public float yPosition;
    public string prefabName;
}
