// Stand-in for TextMeshPro (TMPro): text components that hold their text, size and colour.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		public string text = "";
		public float fontSize = 36f;
	}

	public class TextMeshProUGUI : TMP_Text { }
}
