// Stand-in for the engine's UnityEngine.EventSystems: EventSystem.current and the UI raycast, which finds nothing (no layout is computed).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components; they live on a RectTransform.</summary>
	[RequireComponent(typeof(RectTransform))]
	public class UIBehaviour : MonoBehaviour { }

	/// <summary>The raycast finds nothing wherever it is, so the position is not kept.</summary>
	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { set { } }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; }
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem detached;

		/// <summary>The scene has no EventSystem object here; one detached system answers UI queries.</summary>
		public static EventSystem current { get { return detached ?? (detached = new EventSystem()); } }

		/// <summary>No UI layout is computed, so no UI element is ever hit.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }
	}
}
