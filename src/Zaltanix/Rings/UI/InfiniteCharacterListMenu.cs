namespace Zaltanix.Rings.UI {
	using System;
	using System.Collections.Generic;
	using zaltanix.corebase;
	using Zaltanix.Core.Game.AssetsProviders;
	using Zaltanix.Core.Game.Base.Warehouses;
	using Zaltanix.Frameworks.MVC;
	using EnhancedUI;
	using EnhancedUI.EnhancedScroller;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Menu that shows the hero lines in an EnhancedScroller, one cell per inner list of splitList.
	/// </summary>
	public class InfiniteCharacterListMenu : BaseMenuUI, IEnhancedScrollerDelegate {

		/// <summary>
		/// Data shown by the scroller, one entry per line.
		/// </summary>
		private List<CharData> _dataList;
		public EnhancedScroller scroller;

		/// <summary>
		/// The cell view prefab to show for each line.
		/// </summary>
		public CharacterLineWidget cellViewPrefab;

		IAssetProvider assetProvider;
		IGameStaticModel gameStaticModel;
		IGameDynamicModel gameDynamicModel;
		InventoryDynamicModel itemWarehouse;
		IWarehouse<Inventory> inventoryWarehouse;
		List<List<CharRarityElement>> splitList;
		Action<string> onClickCallback;

		/// <summary>
		/// Must be called before Initialize; if splitList is still null, Initialize builds no data.
		/// </summary>
		public void SetData(IAssetProvider _assetProvider, IWarehouse<Inventory> _inventoryWarehouse, List<List<CharRarityElement>> _splitList, Action<string> _onClickCallback) {
			this.splitList = _splitList;
			assetProvider = _assetProvider;
			inventoryWarehouse = _inventoryWarehouse;
			onClickCallback = _onClickCallback;
		}

		public override void Initialize() {
			scroller.Delegate = this;
			// Scrollbar hidden whatever the prefab setting.
			scroller.ScrollbarVisibility = EnhancedScroller.ScrollbarVisibilityEnum.Never;
			if (splitList == null) {
				return;
			}
			// Creating the data for the scrollView
			_dataList = new List<CharData>();
			for (var i = 0; i < splitList.Count; i++) {
				CharData data = new CharData();
				// itemWarehouse is never assigned in this class, so every line gets its default
				// value.
				data.data = new CharacterLineWidgetData(assetProvider, inventoryWarehouse, itemWarehouse, splitList[i], onClickCallback);
				_dataList.Add(data);
			}

			// tell the scroller to reload now that we have the data
			scroller.ReloadData();
		}

		/// <summary>
		/// Gets the number of cells that will be in the EnhancedScroller.
		/// </summary>
		/// <param name="scroller">The EnhancedScroller requesting the cell count.</param>
		/// <returns>The number of cells</returns>
		public int GetNumberOfCells(EnhancedScroller scroller) {
			// Throws if Initialize returned early and _dataList was never built.
			return _dataList.Count;
		}

		/// <summary>
		/// Gets the size for a cell. All cells have the same size.
		/// </summary>
		/// <param name="scroller">The EnhancedScroller requesting the cell size.</param>
		/// <param name="dataIndex">The index of the data node for which the cell size is requested.</param>
		/// <returns>The size needed for the view of a cell.</returns>
		public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) {
			// Fixed height for every line, in scroller units.
			return 286f;
		}

		/// <summary>
		/// Gets the cell to be displayed.
		/// </summary>
		/// <param name="scroller">The EnhancedScroller requesting the cell.</param>
		/// <param name="dataIndex">The index of the data node for which the cell is requested.</param>
		/// <param name="cellIndex">The index of the cell being requested.</param>
		/// <returns>The cell for the scroller to use.</returns>
		public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
			// Cells are recycled by the scroller, so SetData must overwrite every field a previous
			// line set.
			CharacterLineWidget cellView = scroller.GetCellView(cellViewPrefab) as CharacterLineWidget;
			// Named after the data index so the scene hierarchy shows which line a recycled cell
			// holds.
			cellView.name = dataIndex.ToString();
			cellView.SetData(_dataList[dataIndex], dataIndex);
			return cellView;
		}
		public override void FreeResources() {
			base.FreeResources();
		}

		protected override void BlockingMenu() {
		}

		protected override void UnBlockingMenu() {
		}
	}

	/// <summary>
	/// Scroller entry wrapping one line's widget data.
	/// </summary>
	public class CharData : IModel {
		public CharacterLineWidgetData data;
		public string Id { get; set; }
	}
}
