/*
 * Binds two inventory widgets to the local player's inventories. Initialize resolves services
 * once, maps each template id to a dynamic inventory, looks up its Inventory in the warehouse by
 * id, then hands it to a widget and enables it. OnDisable disables both widgets.
 */
namespace zaltanix.game.ui
{
    using UnityEngine;
    using Zenject;
	using Zaltanix.Core.Game.Base.Warehouses;
	using Zaltanix.Frameworks.MVC;
	using zaltanix.corebase;

    public class InventoryMenu : MonoBehaviour
    {
		public InventoryWidget equipmentWidget;
		public InventoryWidget inventoryWidget;

        private DiContainer _container;
        private ItemSystem _itemSystem;
		private IWarehouse<Inventory> _inventoryWarehouse;
		private IGameDynamicModel _gameDynamicModel;

        public void Initialize()
        {
            if (_container == null)
            {
                _container = FindObjectOfType<SceneContext>().Container;
                _itemSystem = _container.Resolve<ItemSystem>();
				_inventoryWarehouse = _container.Resolve<IWarehouse<Inventory>>();
				// The "localplayer" identifier selects a named binding of IGameDynamicModel in the
				// container.
				_gameDynamicModel = _container.Resolve<IGameDynamicModel>("localplayer");
            }

			// The "PLAYERBASE" inventory goes to inventoryWidget and "EQUIPMENT" to
			// equipmentWidget; a missing template id makes the
			// .id read throw.
			InventoryDynamicModel inventoryDynamicModelPlayerBase = _gameDynamicModel.GetInventoryByTemplateId("PLAYERBASE");
			// Services are resolved once, but every Initialize call rebinds and re-enables both
			// widgets.
			Inventory inventoryPlayerBase = _inventoryWarehouse.Find(inventoryDynamicModelPlayerBase.id);
			inventoryWidget.SetInventory(inventoryPlayerBase);
			inventoryWidget.Enable();

			InventoryDynamicModel inventoryDynamicModelRunes = _gameDynamicModel.GetInventoryByTemplateId("EQUIPMENT");
			Inventory inventoryRunes = _inventoryWarehouse.Find(inventoryDynamicModelRunes.id);
			equipmentWidget.SetInventory(inventoryRunes);
			equipmentWidget.Enable();
		}

		/// <summary>
		/// Unity calls this when the component or its object is disabled; it pairs with the Enable
		/// calls made in Initialize.
		/// </summary>
		private void OnDisable()
		{
			equipmentWidget.Disable();
			inventoryWidget.Disable();
		}
	}
}
