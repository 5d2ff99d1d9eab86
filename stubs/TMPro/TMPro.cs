// Stand-in for TextMesh Pro (namespace TMPro): TextMeshProUGUI (UI), TextMeshPro (world) and TMP_InputField hold their text; nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		string currentText = "";
		public string text { get { return currentText; } set { currentText = value ?? ""; } }
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }

	public class TMP_InputField : Selectable
	{
		string currentText = "";
		public string text { get { return currentText; } set { currentText = value ?? ""; } }
	}
}
