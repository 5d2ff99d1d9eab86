/*
 * Drives one region's node on the world map. It shows the region's sprite, name, lock state and
 * star tally, and it turns taps into selection, entry, or a locked-region dialog.
 * WorldMapController creates each node, assigns worldMapController and RegionDefinition, and then
 * calls UpdateLock and UpdateStars. A first tap on an unlocked node selects it through the
 * controller, and a second tap on the selected node enters the regional map.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RegionNodeController : MonoBehaviour, Clickable {
    public SpriteRenderer image;
    public SpriteRenderer arrowSpriteRenderer;
    public SpriteRenderer lockedSpriteRenderer;
    public TextMeshPro regionNameText;
    public TextMeshPro starText;
    public GameObject starCount;

    private RegionDefinition _regionDefinition;
    /// <summary>
    /// Must be assigned before the first click, because selecting a region calls back into it.
    /// </summary>
    [HideInInspector]
    public WorldMapController worldMapController;

    #region Clickable
    /// <summary>
    /// Every tap on an unlocked node sets Session.RegionDefinition before deciding between entering
    /// and selecting.
    /// </summary>
    void Clickable.Clicked() {
        if (RegionDefinition.Unlocked) {
            Session.RegionDefinition = RegionDefinition;
            if (Selected) {
                // trying to enter the region
                MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.regionEnterSuccess, 1f);
                NavigationUtility.GoToRegionalMap();
            } else {
                // selecting the region
                MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.regionSelect, 1f);
                worldMapController.SelectRegionNodeController(this);
            }
        } else {
            // trying to enter the region but it's locked
            MonoBehaviorSingleton<SoundController>.Instance.PlayAudioClip(Session.Sounds.regionEnterFail, 1f);
            // A region with no levels is never unlocked, so it gets the coming-soon message
            // instead of the beat-previous-regions one.
            if (RegionDefinition.HasLevels) {
                GenericDialogController.ShowDialogWithMessage("You need to beat previous regions to go to this region.", "CONTINUE");
            } else {
                GenericDialogController.ShowDialogWithMessage("Area Locked\n(Coming Soon)", "CONTINUE");
            }
        }
    }
    void Clickable.ButtonUp() {
        SetColor(Color.white);
    }
    /// <summary>
    /// Press feedback: the sprite turns gray while held and back to white on release.
    /// </summary>
    void Clickable.ButtonDown() {
        SetColor(Color.gray);
    }
    float Clickable.MaxTouchMovedDistance() {
        return MapConstants.Instance.maxClickTouchMovedDistance;
    }
    bool Clickable.LocksCameraMovement() {
        return false;
    }
    #endregion

    public void PlayRegionUnlockedParticle() {
        ParticleController.PlayParticleInExecuteQueue("RegionUnlock", transform.position);
    }


    //accessors
    public bool Selected {
        // There is no separate flag; selection is exactly whether the arrow sprite's GameObject is
        // active.
        get {
            return arrowSpriteRenderer.gameObject.activeSelf;
        }
        set {
            arrowSpriteRenderer.gameObject.SetActive(value);
        }
    }
    public RegionDefinition RegionDefinition {
        get {
            return _regionDefinition;
        }
        set {
            // Reassigning the same definition does nothing, which skips reloading the sprite and
            // rebuilding the collider.
            if (RegionDefinition == value) {
                return;
            }
            _regionDefinition = value;

            image.sprite = Utility.LoadSprite(RegionDefinition.sprite);
            regionNameText.text = RegionDefinition.displayName;
            // Replacing the PolygonCollider2D lets Unity regenerate its outline from the new
            // sprite. Destroy is deferred to the end of the frame, so both colliders exist
            // briefly.
            Destroy(GetComponent<PolygonCollider2D>());
            gameObject.AddComponent<PolygonCollider2D>();
        }
    }
    public void UpdateLock() {
        // A null definition is shown as locked.
        bool locked = RegionDefinition == null || !RegionDefinition.Unlocked;
        lockedSpriteRenderer.gameObject.SetActive(locked);
        regionNameText.gameObject.SetActive(!locked);
        starCount.SetActive(!locked);
        if (locked) {
            // Reading image.material gives this renderer its own material instance, so the
            // saturation change does not affect other nodes.
            SetSaturation(0f);
        } else {
            SetSaturation(1f);
        }
    }
    public void UpdateStars() {
        // Shows collected stars over the region's total; for example, 4 of 9 reads "4/9".
        // RegionDefinition must already be set.
        starText.text = string.Format("{0}/{1}", RegionDefinition.CompletedStarCount, RegionDefinition.MaximumStarCount);
    }
    private void SetSaturation(float saturation) {
        image.material.SetFloat("_Saturation", saturation);
    }
    private void SetColor(Color color) {
        image.color = color;
    }
}
