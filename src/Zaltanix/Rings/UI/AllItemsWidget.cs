/*
 * Fills one item widget per slot of the data and disables the spare ones. At most one slot is
 * selected: clicking a slot marks it and passes its position to the click callback, and clicking
 * the marked slot again clears it and calls the unselect callback. ResetButtons clears the
 * selection the same way.
 */
using System.Collections.Generic;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A character's item slots. At most one is selected; clicking it again unselects it.
	/// </summary>
	public class AllItemsWidget : BaseWidget
	{
		private AllItemsWidgetData data { get { return (AllItemsWidgetData)baseData; } }

		public List<ItemWidget> itemWidgets;

		/// <summary>
		/// -1 while no item is selected.
		/// </summary>
		private int activeItemPosition = -1;

		public override void Initialize(BaseWidgetData _data)
		{
			base.Initialize(_data);
			// New data starts with nothing selected, since the old position may not fit the new
			// slots.
			activeItemPosition = -1;
		}

		public override void Refresh()
		{
			for (int i = 0; i < itemWidgets.Count; i++)
			{
				if (i < data.items.Count)
				{
					// Each widget gets its slot index, which comes back to OnClickItem on a click.
					itemWidgets[i].Initialize(WidgetHelpers.ItemWidgetHelper.GetData(data.assetProvider, data.gameStaticModel, data.inventory, data.playerInventory, data.items[i], i, OnClickItem, data.characterModel, data.inventoryWarehouse));
					itemWidgets[i].Enable();
				}
				else
				{
					itemWidgets[i].Disable();
				}
			}
		}

		public void ResetButtons()
		{
			// Does nothing before any data is set or while nothing is selected.
			if (data != null && activeItemPosition >= 0)
			{
				OnClickItem(activeItemPosition);
			}
		}

		private void OnClickItem(int _position)
		{
			if (activeItemPosition >= 0)
			{
				// The old mark is cleared first, even when that slot is the one clicked again.
				itemWidgets[activeItemPosition].UpdateData(false);
			}
			if (activeItemPosition == _position)
			{
				activeItemPosition = -1;
				if (data.onDesactiveCallback != null)
				{
					data.onDesactiveCallback();
				}
				return;
			}
			// E.g. with slot 1 selected, a click on 3 clears 1, marks 3 and passes 3 to the
			// callback.
			activeItemPosition = _position;
			itemWidgets[_position].UpdateData(true);
			if (data.onClickCallback != null)
			{
				data.onClickCallback(_position);
			}
		}

		protected override void BlockingWidget()
		{
		}

		protected override void UnBlockingWidget()
		{
		}
	}
}
