// Stand-in for UnityEngine.UI's graphics: they hold their values; nothing is drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] public Color color = Color.white;
		[SerializeField] public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		[SerializeField] public Sprite sprite;
		[SerializeField] public Type type;
		[SerializeField] public float fillAmount = 1f;
		[SerializeField] public bool preserveAspect;

		/// <summary>
		/// Does nothing here, while Unity sizes the image to its sprite.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		[SerializeField] public string text = "";
	}
}
