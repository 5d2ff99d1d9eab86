/*
 * Static helpers and extension methods shared across the game. They cover clock reads against the
 * Unix epoch, Bezier evaluation, screen-to-world picking that ignores points covered by UI, and
 * routines that fill arrays of UI slots for items, costs, stars and stats. The picking helpers
 * form a chain: TouchingBehaviour calls ScreenPointToGameObject, which first checks BlockedByUI
 * and then combines a 3D raycast with a 2D overlap test at the point found by
 * ScreenToMapWorldPoint. The item fillers hide every slot first and then activate one slot per
 * shown entry, so unused slots stay hidden.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Utility class provides a collection of convenience methods for easier development.
/// It can be expanded as new features are used or added.
/// </summary>
static class Utility {
	
	//tip for making extension methods: if you use a method in three or more places, consider making it a extension in this utility class
	private static DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

    // Time
	public static double ClientSecondsSince1970() {
        // TotalSeconds keeps the fractional part, so the device clock is read in UTC with
        // sub-second precision.
        return (DateTime.UtcNow - epochStart).TotalSeconds;
    }
	public static double ClientServerSkewedSecondsSince1970() {
        // Shifts the local clock by Session.clientServerTimeSkew; a skew of -30 makes the result
        // 30 seconds earlier than ClientSecondsSince1970.
        return Utility.ClientSecondsSince1970() + Session.clientServerTimeSkew;
    }

    // Vector manipulation
	public static Vector3 Bezier(Vector3 start, Vector3 control, Vector3 end, float t) {
        // Evaluates the three-point curve as a cubic whose two control points are both the given
        // control point.
        return Bezier(start, control, control, end, t);
    }
	public static Vector3 Bezier(Vector3 start, Vector3 control0, Vector3 control1, Vector3 end, float t) {
        // Cubic Bernstein form: t = 0 gives start, t = 1 gives end, and t = 0.5 weights the four
        // points 0.125, 0.375, 0.375 and 0.125. t is not clamped, so values outside 0 to 1
        // extrapolate beyond the endpoints.
        return (1f-t)*(1f-t)*(1f-t)*start + 3f*(1f-t)*(1f-t)*t*control0 + 3f*(1f-t)*t*t*control1 + t*t*t*end;
    }

    // Floating Text
    public static void CreateFloatingText(Vector3 position, string text, string prefab = "CallOutText") {
        // The pooled prefab must carry a TextMeshPro component, because its text is set directly.
        GameObject floatingTextObject = MonoBehaviorSingleton<GameObjectPool>.Instance.Retrieve(prefab, position, null, null);
        TextMeshPro floatingTextMeshPro = floatingTextObject.GetComponent<TextMeshPro>();
        floatingTextMeshPro.text = text;
    }

    // User Interaction
    public static Vector3 ScreenInputPosition() {
        // Touches are checked in index order, and the first one not over UI wins. The mouse is
        // consulted only when no touch qualifies, and Vector3.zero means there is no usable input.
        for (int fingerID = 0; fingerID < Input.touchCount; fingerID++) {
            Touch touch = Input.GetTouch(fingerID);
            if (!BlockedByUI(touch.position)) {
                return touch.position;
            }
        }
        // Only a held left button counts, so a mouse hovering without a press yields zero.
        if (Input.GetMouseButton(0) && !BlockedByUI(Input.mousePosition)) {
            return Input.mousePosition;
        }
        return Vector3.zero;
    }
    public static Vector3 ScreenToMapWorldPoint(this Vector3 screenPoint, int mask) {
        Ray mouseRay = Camera.main.ScreenPointToRay(screenPoint);
        RaycastHit hit;
		
        // float.PositiveInfinity leaves the ray unlimited in length, and a miss returns
        // Vector3.zero.
        if (Physics.Raycast(mouseRay, out hit, float.PositiveInfinity, mask)) {
            return hit.point;
        } else
            return Vector3.zero;
    }
    public static bool BlockedByUI(Vector3 screenPoint) {
        // Needs EventSystem.current to exist. Every UI element hit by the EventSystem raycast is
        // collected.
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = screenPoint;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointerEventData, raycastResults);
        // Holds a layer index rather than a bitmask, so it compares directly with
        // gameObject.layer. Any hit on another layer counts as blocking.
        LayerMask ignoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
        foreach (RaycastResult result in raycastResults) {
            if (result.gameObject.layer != ignoreRaycast)
                return true;
        }
        return false;
    }
    public static GameObject ScreenPointToGameObject(this Vector3 screenPoint, int mask) {
        // Any UI covering the point makes the whole pick return null.
        if (BlockedByUI(screenPoint)) {
            return null;
        }
        Ray mouseRay = Camera.main.ScreenPointToRay(screenPoint);
        RaycastHit hit;
        GameObject gameObject = null;

        if (Physics.Raycast(mouseRay, out hit, float.PositiveInfinity, mask)) {
            gameObject = hit.collider.gameObject;
        }
        // Mask -1 selects all layers, so this world point ignores mask. If that raycast misses,
        // the 2D overlap test runs at the origin.
        Vector3 worldPoint = screenPoint.ScreenToMapWorldPoint(-1);
        Collider2D collider2d = Physics2D.OverlapPoint(worldPoint, mask);
        GameObject gameObject2d = null;
        if (collider2d != null) {
            gameObject2d = collider2d.gameObject;
        }
        // When both a 3D and a 2D object are found, the one with the greater transform z is
        // returned, and a tie goes to the 2D object.
        if (gameObject != null && gameObject2d != null) {
            if (gameObject.transform.position.z > gameObject2d.transform.position.z) {
                return gameObject;
            } else {
                return gameObject2d;
            }
        } else if (gameObject == null && gameObject2d != null) {
            return gameObject2d;
        } else if (gameObject != null && gameObject2d == null) {
            return gameObject;
        }

        // Reached only when neither test found an object.
        return null;
    }

    /// <summary>
    /// Returns default(T), which is null for interfaces such as Clickable, when nothing is picked
    /// or the picked object has no T component.
    /// </summary>
    public static T TouchingBehaviour<T>(this Vector3 screenPosition, int mask) {
        GameObject gameObject = ScreenPointToGameObject(screenPosition, mask);
        if (gameObject != null) {
             T behaviour = gameObject.GetComponent<T>();
             if (behaviour != null) {
                return behaviour;
             }
        }
        return default(T);
        
    }

    // Reset Transforms
    public static void Reset(this Transform transform) {
        // Resets local position, scale and rotation to identity relative to the parent.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Shows one slot per item id known to MetaData, in the dictionary's enumeration order. Ids
    /// with no ItemDefinition are skipped without using up a slot, and items beyond the array
    /// lengths are not shown. Texts and icons may each be null independently.
    /// </summary>
    public static void SetUpItemCountUI(IDictionary<string, int> itemCounts, TextMeshProUGUI[] texts = null, Image[] icons = null, bool outOf = false) {
        // Reset items
        if (texts != null) {
            foreach (TextMeshProUGUI text in texts) {
                text.gameObject.SetActive(false);
            }
        }
        if (icons != null) {
            foreach (Image image in icons) {
                image.gameObject.SetActive(false);
            }
        }

        // With no counts, every slot stays hidden by the loops above.
        if (itemCounts == null) {
            return;
        }

        // Setup items in the UI
        int index = 0;
        foreach (KeyValuePair<string, int> itemCount in itemCounts) {
            ItemDefinition itemDefinition = MetaData.Instance.itemDefinitions.ValueForKey(itemCount.Key);
            if (itemDefinition == null) {
                continue;
            }
            int count = itemCount.Value;

            if (icons != null && index < icons.Length) {
                icons[index].gameObject.SetActive(true);
                SetUpItemIconWithItemDefinition(icons[index], itemDefinition);
            }

            if (texts != null && index < texts.Length) {
                texts[index].gameObject.SetActive(true);
                // Uses the "owned/required" form only when outOf is requested and the item allows
                // it. For example, 1200 owned against a count of 500 reads "1,200/500" under a
                // culture with comma grouping.
                if (outOf && itemDefinition.showOutOf) {
                    // User.Instance.ItemCount supplies the owned amount shown before the slash.
                    int userItemCount = User.Instance.ItemCount(itemDefinition);
                    texts[index].text = string.Format("{0:n0}/{1:n0}", userItemCount, count);
                } else {
                    texts[index].text = string.Format("{0:n0}", count);
                }
            }
            // Advances only after a known item, which keeps the icon and text for the same item at
            // the same index.
            index++;
        }
    }

    /// <summary>
    /// A null price hides all four slot arrays. Cost slots use the owned/required form where items
    /// allow it, and purchase slots show plain counts.
    /// </summary>
    public static void SetUpCosts(ItemPriceDefinition itemPriceDefinition, TextMeshProUGUI[] costTexts = null, Image[] costIcons = null, TextMeshProUGUI[] purchaseTexts = null, Image[] purchaseIcons = null) {
        Dictionary<string, int> cost = null;
        Dictionary<string, int> purchase = null;
        if (itemPriceDefinition != null) {
            cost = itemPriceDefinition.cost;
            purchase = itemPriceDefinition.purchase;
        }
        Utility.SetUpItemCountUI(cost, costTexts, costIcons, true);
        Utility.SetUpItemCountUI(purchase, purchaseTexts, purchaseIcons, false);
    }

    public static Sprite LoadSprite(string spriteName) {
        // The as cast yields null when nothing is found at that Resources path or the asset is not
        // a Sprite.
        return Resources.Load(spriteName, typeof(Sprite)) as Sprite;
    }
    /// <summary>
    /// Shows the first fillCount filled stars and the remaining unfilled ones. With fillCount 2 and
    /// three of each, filled reads on, on, off and unfilled reads off, off, on; the default of 0
    /// shows only unfilled stars.
    /// </summary>
    public static void FillStars(int fillCount = 0, GameObject[] filledStars = null, GameObject[] unfilledStars = null) {
        if (filledStars != null) {
            int index = 0;
            foreach (GameObject filledStar in filledStars) {
                filledStar.SetActive(index < fillCount);
                index++;
            }
        }
        if (unfilledStars != null) {
            int index = 0;
            foreach (GameObject unfilledStar in unfilledStars) {
                unfilledStar.SetActive(index >= fillCount);
                index++;
            }
        }
    }
    /// <summary>
    /// This and the next two array extensions do nothing for a null array and otherwise apply the
    /// change to each element.
    /// </summary>
    public static void SetActive(this GameObject[] gameObjects, bool active) {
        if (gameObjects == null) {
            return;
        }
        foreach (GameObject gameObject in gameObjects) {
            gameObject.SetActive(active);
        }
    }
    public static void SetGameObjectActive(this Component[] components, bool active) {
        if (components == null) {
            return;
        }
        foreach (Component component in components) {
            component.gameObject.SetActive(active);
        }
    }
    public static void SetEnabled(this Behaviour[] components, bool enabled) {
        if (components == null) {
            return;
        }
        foreach (Behaviour component in components) {
            component.enabled = enabled;
        }
    }

    /// <summary>
    /// Offsets HighlightPosition by size times (0.5 minus alignment x) horizontally. Vertically it
    /// offsets by size times (1 minus alignment y), or by minus size times alignment y when
    /// upsideDown.
    /// </summary>
    public static Vector2 LabelPosition(this InGameHighlightable highlightable, bool upsideDown = false) {
        Vector2 size = highlightable.HighlightSize;
        if (!highlightable.InWorldSpace) {
            // Screen-space sizes are multiplied, per axis, by the persistent canvas's lossyScale.
            size = new Vector2(size.x * DialogController.PersistentCanvas.transform.lossyScale.x, size.y * DialogController.PersistentCanvas.transform.lossyScale.y);
        }
        if (upsideDown) {
            // Example: size (100, 40) with alignment (0.5, 0.5) gives an offset of (0, -20) here
            // and (0, 20) below; alignment (0, 0) gives (50, 0) here and (50, 40) below.
            return highlightable.HighlightPosition + new Vector3(size.x * (0.5f - highlightable.HighlightAlignment.x), size.y * -highlightable.HighlightAlignment.y, 0);
        }
        return highlightable.HighlightPosition + new Vector3(size.x * (0.5f - highlightable.HighlightAlignment.x), size.y * (1f - highlightable.HighlightAlignment.y), 0);
    }

    public static RectTransform RectTransform(this GameObject gameObject) {
        // Returns null when the transform is not a RectTransform.
        return gameObject.transform as RectTransform;
    }

    /// <summary>
    /// A null definition just disables the image. Otherwise the ItemIconButton is added once and
    /// reused on later calls.
    /// </summary>
    public static void SetUpItemIconWithItemDefinition(this Image image, ItemDefinition itemDefinition) {
        if (itemDefinition == null) {
            image.enabled = false;
            return;
        }
        image.enabled = true;
        ItemIconButton button = image.gameObject.GetComponent<ItemIconButton>();
        if (button == null) {
            button = image.gameObject.AddComponent<ItemIconButton>();
        }
        button.SetUpWithItemDefinition(image, itemDefinition);
    }

    /// <summary>
    /// The row is silently skipped when the name or new-value arrays are null or too short for
    /// index, or when name or newValue is null. Parent and old-value slots are optional, and a null
    /// oldValue is still written whenever an old-value slot exists.
    /// </summary>
    public static void SetUpStat(TextMeshProUGUI[] nameTexts, TextMeshProUGUI[] newValueTexts, GameObject[] parents, int index, string name, string newValue, TextMeshProUGUI[] oldValueTexts = null, string oldValue = null) {
        if (nameTexts == null || newValueTexts == null || index >= nameTexts.Length || index >= newValueTexts.Length || name == null || newValue == null) {
            return;
        }
        if (parents != null && index < parents.Length) {
            parents[index].SetActive(true);
        }
        nameTexts[index].text = name;
        newValueTexts[index].text = newValue;
        if (oldValueTexts != null && index < oldValueTexts.Length) {
            oldValueTexts[index].text = oldValue;
        }
    }
}
