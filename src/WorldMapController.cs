/*
 * Builds and runs the world map scene. On Start it sizes the camera's viewable area, places pooled
 * background and region node prefabs from MetaData, restores the last selected region, and plays
 * any pending region unlocks. Selecting a node makes it the only selected one, saves the choice in
 * the user's settings, and pans the camera to it. ShowUnlocks and selection look nodes up in
 * regionNodeControllers, which SetupRegionNodes fills, so setup must run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapController : MonoBehaviour {
    public CameraMapController cameraMapController;
    /// <summary>
    /// Static, so it is shared across scene loads; ShowUnlocks reads its recently unlocked regions
    /// and clears it afterwards.
    /// </summary>
    public static UnlockListener UnlockListener { get; set; } = new UnlockListener();
    
    /// <summary>
    /// Keyed by definition instance, so lookups depend on MetaData handing out the same
    /// RegionDefinition objects.
    /// </summary>
    private Dictionary<RegionDefinition, RegionNodeController> regionNodeControllers = new Dictionary<RegionDefinition,RegionNodeController>();
    private bool _cameraMapEnabled;

    private void Awake() {
        // Setting the property also forwards the flag to cameraMapController.Enabled.
        CameraMapEnabled = true;
    }
	public void Start () {
        // A new random track from musicMapsRandom starts unless the previous scene was
        // RegionalMap.
        if (MonoBehaviorSingleton<SceneController>.Instance.LastScene != "RegionalMap") {
            MonoBehaviorSingleton<SoundController>.Instance.PlayMusicAudioClip(RandomUtility.RandomElement<AudioClip>(Session.Sounds.musicMapsRandom));
        }

        cameraMapController.ViewableArea = new Vector2(MapConstants.Instance.worldMapWidth, MapConstants.Instance.worldMapHeight);
        SetupRegionNodes();

        // Runs after SetupRegionNodes because it finds nodes in regionNodeControllers.
        ShowUnlocks();
	}
    public void ShowUnlocks() {
        if (UnlockListener.UnlockedRegions) {
            // Each unlocked region that has a node plays its particle and is selected in turn.
            // With several unlocks, the last one ends up selected and the camera heads there.
            foreach (RegionDefinition regionDefinition in UnlockListener.RecentlyUnlockedRegionDefinitions) {
                if (regionNodeControllers.ContainsKey(regionDefinition)) {
                    RegionNodeController regionNodeController = regionNodeControllers[regionDefinition];
                    regionNodeController.PlayRegionUnlockedParticle();
                    SelectRegionNodeController(regionNodeController);
                }
            }

            // Both listeners are cleared so the same unlocks are not replayed here or on the
            // regional map.
            if (RegionalMapController.UnlockListener != null) {
                RegionalMapController.UnlockListener.Clear();
            }
            UnlockListener.Clear();
        }
    }

    public void SetupRegionNodes() {
        foreach (WorldBackgroundDefinition worldBackgroundDefinition in MetaData.Instance.worldBackgroundDefinitions.Values) {
            // A null background is skipped, but each region prefab must be retrieved and must
            // carry a RegionNodeController.
            GameObject worldBackground = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(worldBackgroundDefinition.prefabName);
            if (worldBackground != null) {
                worldBackground.transform.SetParent(transform);
                worldBackground.transform.position = new Vector3(worldBackgroundDefinition.xPosition, worldBackgroundDefinition.yPosition, 0f);
            }
        }
        foreach (RegionDefinition regionDefinition in MetaData.Instance.regionDefinitions.Values) {
            GameObject node = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(regionDefinition.prefabName);
            node.transform.SetParent(transform);
            // Nodes sit at z 0.1, and backgrounds sit at z 0.
            node.transform.position = new Vector3(regionDefinition.xPosition,regionDefinition.yPosition,0.1f);
            RegionNodeController regionNodeController = node.GetComponent<RegionNodeController>();
            // The back-reference is set before RegionDefinition, and the lock and star refresh run
            // afterwards because they read the definition.
            regionNodeController.worldMapController = this;
            regionNodeController.RegionDefinition = regionDefinition;
            regionNodeController.UpdateLock();
            regionNodeController.UpdateStars();
            regionNodeControllers[regionDefinition] = regionNodeController;
        }

        RegionDefinition lastSelectedRegionDefinition = User.Instance.settings.LastSelectedRegionDefinition();
        if (lastSelectedRegionDefinition != null && regionNodeControllers.ContainsKey(lastSelectedRegionDefinition)) {
            // A duration of 0 makes the camera jump to the saved region instead of panning.
            SelectRegionNodeController(regionNodeControllers[lastSelectedRegionDefinition], 0f);
        }
    }
    public void SelectRegionNodeController(RegionNodeController regionNodeControllerSelected, float moveDuration = 0.25f) {
        if (regionNodeControllerSelected == null) {
            return;
        }
        
        // The choice is saved first, which is what SetupRegionNodes restores the next time the map
        // loads.
        User.Instance.settings.SetLastSelectedRegionDefinition(regionNodeControllerSelected.RegionDefinition);

        foreach (RegionNodeController regionNodeController in regionNodeControllers.Values) {
            // Only the chosen node keeps its arrow; all others are deselected.
            regionNodeController.Selected = regionNodeController == regionNodeControllerSelected;
        }
        // The camera keeps its own z and moves over moveDuration, which defaults to 0.25.
        cameraMapController.MoveToPosition(new Vector3(regionNodeControllerSelected.RegionDefinition.xPosition, regionNodeControllerSelected.RegionDefinition.yPosition, cameraMapController.transform.position.z), moveDuration);
    }
    public bool CameraMapEnabled {
        get {
            return _cameraMapEnabled;
        }
        set {
            _cameraMapEnabled = value;
            cameraMapController.Enabled = value;
        }
    }
}
