// Stand-in for TextMesh Pro's text components: they hold their text and colour gradient.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : Graphic
	{
		[SerializeField] private string _text = "";

		public virtual string text { get { return _text; } set { _text = value ?? ""; } }

		[SerializeField] public TMP_ColorGradient colorGradientPreset;

		public void SetText(string value) { text = value; }
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text { }
}
