using EnhancedUI.EnhancedScroller;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A battle editor list: a scroller of same-sized cells that the subclass counts and fills.
	/// </summary>
	public abstract class EditorScrollerWidget : MonoBehaviour, IEnhancedScrollerDelegate
	{
		public EnhancedScroller scroller;
		public float cellSize = 100f;

		public void Enable()
		{
			gameObject.SetActive(true);
			scroller.Delegate = this;
			scroller.ReloadData();
		}

		public float GetCellViewSize(EnhancedScroller _scroller, int _dataIndex)
		{
			return cellSize;
		}

		public abstract int GetNumberOfCells(EnhancedScroller _scroller);

		public abstract IEnhancedScrollerCellView GetCellView(EnhancedScroller _scroller, int _dataIndex, int _cellIndex);
	}
}
