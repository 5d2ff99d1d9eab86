/*
 * Extension methods that fade, tint, hide or show sprite and UI graphics, list direct children,
 * reset scale and rect size, hand children to the pooled singleton, set layers and cache component
 * lookups. Most methods gather components with GetComponentsInChildren, which includes the object
 * itself and, by default, only active children. Hide and Show share one private setter. Cached
 * components live in fields the caller passes by reference.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// GameObject Utility methods.
/// </summary>
internal static class GameObjectUtility
{
    public static void SetAlpha(this GameObject gameObject, float alpha)
    {
        // Only alpha changes, so each renderer keeps its own RGB. Image is handled in a second
        // pass because it is a UI component, not a SpriteRenderer.
        foreach (SpriteRenderer spriteRenderer in gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            Color color = spriteRenderer.color;
            color.a = alpha;
            spriteRenderer.color = color;
        }
        
        foreach (UnityEngine.UI.Image image in gameObject.GetComponentsInChildren<UnityEngine.UI.Image>())
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    public static void Hide(this GameObject gameObject, bool recursive = true)
    {
        gameObject.EnableSetter(recursive, false);
    }

    public static void Show(this GameObject gameObject, bool recursive = true)
    {
        gameObject.EnableSetter(recursive, true);
    }

    /// <summary>
    /// This toggles component enabled flags rather than calling SetActive, so the GameObject and
    /// its scripts stay active while nothing is drawn. Graphic covers UI elements such as Image.
    /// </summary>
    private static void EnableSetter(this GameObject gameObject, bool recursive, bool enabled)
    {
        Renderer[] renderers = null;
        UnityEngine.UI.Graphic[] graphics = null;
        // The non-recursive path touches only this object's components, while the recursive path
        // also reaches active descendants.
        if (recursive)
        {
            renderers = gameObject.GetComponentsInChildren<Renderer>();
            graphics = gameObject.GetComponentsInChildren<UnityEngine.UI.Graphic>();
        }
        else
        {
            renderers = gameObject.GetComponents<Renderer>();
            graphics = gameObject.GetComponents<UnityEngine.UI.Graphic>();
        }
        foreach (Renderer renderer in renderers)
        {
            renderer.enabled = enabled;
        }
        foreach (UnityEngine.UI.Graphic graphic in graphics)
        {
            graphic.enabled = enabled;
        }
    }
    
    public static Transform[] GetChildrenTransforms(this GameObject gameObject)
    {
        // Enumerating a Transform yields only its direct children, inactive ones included, and
        // never grandchildren.
        List<Transform> transforms = new List<Transform>();

        // I don't want to use generics here, although they look better.
        foreach (Transform transform in gameObject.transform)
        {
            transforms.Add(transform);
        }

        return transforms.ToArray();
    }

    public static void ResetScaleAndRectTransform(this GameObject gameObject)
    {
        gameObject.transform.localScale = Vector3.one;

        RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
        if (rectTransform)
        {
            // A zero sizeDelta makes the rect exactly span its anchors.
            rectTransform.sizeDelta = Vector2.zero;
        }
    }

    public static void ColorSpriteRenderers(this GameObject gameObject, Color color)
    {
        // This overwrites the whole color, alpha included, unlike SetAlpha.
        gameObject.GetComponentsInChildren<SpriteRenderer>().SetColor(color);
    }

    public static void SetColor(this SpriteRenderer[] spriteRenderers, Color color)
    {
        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            spriteRenderer.color = color;
        }
    }

    public static void StoreChildren(this GameObject gameObject)
    {
        // Backward loop because the GameObjectPool will reparent the GameObjects.
        for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
        {
            // Descending indices stay valid as each stored child leaves the end of the child list.
            MonoBehaviorSingleton<GameObjectPool>.Instance.Store(gameObject.transform.GetChild(i).gameObject);
        }
    }
    
    /// <summary>
    /// Recursively sets the layer of a GameObject.
    /// </summary>
    /// <param name="layerMaskName">Layer name.</param>
    /// <param name="includeInactive">If set to <c>true</c> include inactive.</param>
    public static void SetLayerRecursively(this GameObject gameObject, string layerMaskName, bool includeInactive = false)
    {
        // NameToLayer returns -1 for an unknown name, and that value is passed on unchanged.
        gameObject.SetLayerRecursively(LayerMask.NameToLayer(layerMaskName), includeInactive);
    }
    
    /// <summary>
    /// Recursively sets the layer of a GameObject.
    /// </summary>
    /// <param name="layerMask">Layer.</param>
    /// <param name="includeInactive">If set to <c>true</c> include inactive.</param>
    public static void SetLayerRecursively(this GameObject gameObject, LayerMask layerMask, bool includeInactive = false)
    {
        // Unity's overloaded equality also treats a destroyed object as null here.
        if (gameObject == null)
        {
            return;
        }
        
        // The result includes the root's own Transform, so the root gets the layer too.
        foreach (Transform transform in gameObject.GetComponentsInChildren<Transform>(includeInactive))
        {
            transform.gameObject.layer = layerMask;
        }
    }

    /// <summary>
    /// Cache a Component of a reference if we do not have on yet.
    /// </summary>
    public static ComponentType CachedGetComponent<ComponentType>(this GameObject gameObject, ref ComponentType cachedComponent)
    {
        // The lookup runs only while the cached reference is null, so after a hit later calls
        // return the stored component without searching.
        if (cachedComponent == null)
        {
            cachedComponent = gameObject.GetComponent<ComponentType>();
        }

        return cachedComponent;
    }
    
    /// <summary>
    /// Cache a Component of a reference if we do not have on yet.
    /// </summary>
    public static ComponentType CachedGetComponentInParent<ComponentType>(this GameObject gameObject, ref ComponentType cachedComponent)
    {
        if (cachedComponent == null)
        {
            // This searches this object first, then its ancestors.
            cachedComponent = gameObject.GetComponentInParent<ComponentType>();
        }

        return cachedComponent;
    }
}
