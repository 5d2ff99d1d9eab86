// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text, TextMeshProUGUI (UI) and TextMeshPro (world) hold their text and style; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions
	{
		TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
		Left = 513, Center = 514, Right = 516, Justified = 520,
		BottomLeft = 1025, Bottom = 1026, BottomRight = 1028,
		BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
		MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
		CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196
	}
	[Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }
	public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }

	public class TMP_FontAsset : ScriptableObject { }
	public class TMP_SpriteAsset : ScriptableObject { }

	public abstract class TMP_Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get { return value; } set { this.value = value ?? ""; } }
		public TMP_FontAsset font { get; set; }
		public Material fontSharedMaterial { get; set; }
		public float fontSize { get; set; } = 36f;
		public float fontSizeMin { get; set; } = 18f;
		public float fontSizeMax { get; set; } = 72f;
		public bool enableAutoSizing { get; set; }
		public FontStyles fontStyle { get; set; }
		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
		public bool enableWordWrapping { get; set; } = true;
		public bool richText { get; set; } = true;
		public TextOverflowModes overflowMode { get; set; }
		public float characterSpacing { get; set; }
		public float lineSpacing { get; set; }
		public Vector4 margin { get; set; }
		public int maxVisibleCharacters { get; set; } = 99999;
		public int maxVisibleLines { get; set; } = 99999;
		public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
		public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
		public float outlineWidth { get; set; }
		public bool isTextOverflowing { get { return false; } }
		public float preferredWidth { get { return value.Length * fontSize * 0.5f; } }
		public float preferredHeight { get { return fontSize * 1.2f * value.Split('\n').Length; } }
		public float renderedWidth { get { return preferredWidth; } }
		public float renderedHeight { get { return preferredHeight; } }
		public Vector2 GetPreferredValues() { return new Vector2(preferredWidth, preferredHeight); }
		public Vector2 GetPreferredValues(string text) { return new Vector2(text.Length * fontSize * 0.5f, fontSize * 1.2f * text.Split('\n').Length); }
		public void SetText(string text) { this.text = text; }
		public void SetText(string format, float arg0) { text = FormatTmp(format, arg0); }
		public void SetText(string format, float arg0, float arg1) { text = FormatTmp(format, arg0, arg1); }
		public void SetText(string format, float arg0, float arg1, float arg2) { text = FormatTmp(format, arg0, arg1, arg2); }
		public void ForceMeshUpdate() { }
		public void ForceMeshUpdate(bool ignoreActiveState) { }
		public string GetParsedText() { return System.Text.RegularExpressions.Regex.Replace(value, "<[^>]*>", ""); }

		/// <summary>TMP's SetText format: {0}, {0:2} (two decimals).</summary>
		static string FormatTmp(string format, params float[] args)
		{
			return System.Text.RegularExpressions.Regex.Replace(format, @"\{(\d)(?::(\d))?\}", m =>
			{
				float v = args[int.Parse(m.Groups[1].Value)];
				return m.Groups[2].Success ? v.ToString("F" + m.Groups[2].Value) : v.ToString();
			});
		}
	}

	public class TextMeshProUGUI : TMP_Text { }

	/// <summary>World-space text (needs a MeshRenderer in the engine).</summary>
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMeshPro : TMP_Text
	{
		public int sortingOrder { get { return renderer.sortingOrder; } set { renderer.sortingOrder = value; } }
		public int sortingLayerID { get { return renderer.sortingLayerID; } set { renderer.sortingLayerID = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}
}

namespace TMPro
{
	public class TMP_InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEngine.Events.UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEngine.Events.UnityEvent<string> { }
		string value = "";
		public string text { get { return value; } set { string v = value ?? ""; if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit); if (this.value == v) return; this.value = v; onValueChanged.Invoke(v); } }
		public int characterLimit { get; set; }
		public TMP_Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public bool isFocused { get; private set; }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}
}
