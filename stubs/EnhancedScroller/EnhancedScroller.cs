// Stand-in for EnhancedScroller: a list that asks its delegate for its cells and makes every one, nothing scrolled or hidden.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// Reloading recycles the cells made from prefabs before (deactivated, kept by prefab) and makes a cell
	/// for every data index; a cell of a prefab is a recycled one or a fresh clone under the scroller.
	/// </summary>
	public class EnhancedScroller : MonoBehaviour
	{
		public enum ScrollbarVisibilityEnum { Never }

		public IEnhancedScrollerDelegate Delegate;

		public ScrollbarVisibilityEnum ScrollbarVisibility { get; set; }

		private readonly List<(Object prefab, IEnhancedScrollerCellView cell)> _active = new List<(Object, IEnhancedScrollerCellView)>();
		private readonly List<(Object prefab, IEnhancedScrollerCellView cell)> _recycled = new List<(Object, IEnhancedScrollerCellView)>();
		private Component _cellController;

		public void ReloadData()
		{
			foreach (var entry in _active)
			{
				entry.cell.active = false;
				if ((Component)entry.cell != null)
				{
					((Component)entry.cell).gameObject.SetActive(false);
					_recycled.Add(entry);
				}
			}
			_active.Clear();
			if (Delegate == null)
				return;
			int count = Delegate.GetNumberOfCells(this);
			for (int i = 0; i < count; i++)
			{
				IEnhancedScrollerCellView cell = Delegate.GetCellView(this, i, i);
				cell.cellIndex = i;
				cell.dataIndex = i;
				cell.active = true;
			}
		}

		public IEnhancedScrollerCellView GetCellView(IEnhancedScrollerCellView cellPrefab)
		{
			var prefab = (Component)cellPrefab;
			int index = _recycled.FindIndex(e => e.prefab == prefab && (Component)e.cell != null);
			IEnhancedScrollerCellView cell;
			if (index >= 0)
			{
				cell = _recycled[index].cell;
				_recycled.RemoveAt(index);
				((Component)cell).gameObject.SetActive(true);
			}
			else
			{
				cell = (IEnhancedScrollerCellView)Instantiate(prefab, transform);
				((Component)cell).gameObject.SetActive(true);
			}
			_active.Add((prefab, cell));
			return cell;
		}

		/// <summary>Cells may then come from this pool controller, which recycles them itself.</summary>
		public void SetCellController(Component controller) { _cellController = controller; }

		/// <summary>The pool controller's view for the data: its Show(data).</summary>
		public IEnhancedScrollerCellView GetCellView(object data)
		{
			MethodInfo show = _cellController.GetType().GetMethod("Show");
			return show.Invoke(_cellController, new[] { data }) as IEnhancedScrollerCellView;
		}
	}
}
