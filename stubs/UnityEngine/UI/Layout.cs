// Stand-in for UnityEngine.UI's scroll view and grid layout: they hold their values; nothing is laid out.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] public RectTransform content;
		[SerializeField] private float _verticalNormalizedPosition = 1f;

		/// <summary>0 at the bottom, 1 at the top.</summary>
		public float verticalNormalizedPosition
		{
			get { return _verticalNormalizedPosition; }
			set { _verticalNormalizedPosition = Mathf.Clamp01(value); }
		}
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		[SerializeField] public Vector2 cellSize = new Vector2(100, 100);
		[SerializeField] public Vector2 spacing;
		[SerializeField] public RectOffset padding = new RectOffset();
	}
}

namespace UnityEngine
{
	public class RectOffset
	{
		public int left;
	}
}
