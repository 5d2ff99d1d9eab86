// Stand-in for the engine's UnityEngine.UI: Graphic, Image, Text, Button (onClick), Outline; and RectOffset. They hold the values the game reads back; nothing is laid out or drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>Named by the game only as a type.</summary>
	public class RectOffset { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		float fill = 1f;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	/// <summary>Nothing reads its text back.</summary>
	public class Text : MaskableGraphic
	{
		public string text { set { } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Outline : UIBehaviour { }
}
