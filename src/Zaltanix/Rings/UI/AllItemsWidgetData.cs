/*
 * Carries what AllItemsWidget needs to build each slot's item widget and to report selections. The
 * widget passes most of these fields unchanged to WidgetHelpers.ItemWidgetHelper.GetData, with
 * each item and its index.
 */
using System;
using System.Collections.Generic;
using zaltanix.corebase;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A character's equipment slots: the items, where they and the player's materials are, and
	/// what selecting or unselecting one does.
	/// </summary>
	public class AllItemsWidgetData : BaseWidgetData
	{
		/// <summary>
		/// One entry per slot, by index. The index is the position the click callback gets, and
		/// slots beyond the widget's item widgets are not shown.
		/// </summary>
		public List<string> items;
		public IAssetProvider assetProvider;
		public IGameStaticModel gameStaticModel;
		public Inventory inventory;
		public Inventory playerInventory;
		/// <summary>
		/// Gets the position of a newly selected slot; null is allowed, since the widget checks it
		/// first.
		/// </summary>
		public Action<int> onClickCallback;
		/// <summary>
		/// Called when the selected slot is clicked again or reset; null is allowed.
		/// </summary>
		public Action onDesactiveCallback;
		public RingsCharacterModel characterModel;
		public IWarehouse<Inventory> inventoryWarehouse;

		public AllItemsWidgetData(List<string> _items, IAssetProvider _assetProvider, IGameStaticModel _gameStaticModel, Inventory _inventory, Inventory _playerInventory, Action<int> _onClickCallback, Action _onDesactiveCallback, RingsCharacterModel _characterModel, IWarehouse<Inventory> _inventoryWarehouse)
		{
			items = _items;
			assetProvider = _assetProvider;
			gameStaticModel = _gameStaticModel;
			inventory = _inventory;
			playerInventory = _playerInventory;
			onClickCallback = _onClickCallback;
			onDesactiveCallback = _onDesactiveCallback;
			characterModel = _characterModel;
			inventoryWarehouse = _inventoryWarehouse;
		}
	}
}
