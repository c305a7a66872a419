/*
 * Rebuilds the warehouses of buildings, items, inventories, characters and players from the local
 * player's dynamic model and the static templates. A rebuild runs when the task starts and again
 * each time the message bus delivers EventRefreshWarehouses or a successful gacha call event. Each
 * rebuild clears all five warehouses, then fills them group by group in a fixed order and calls
 * ResolvePending on each one after its group. Items are built before inventories because each
 * inventory's Init is given the item warehouse.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.taskmanager;
using zaltanix.corebase;
using UnityEngine;
using Zenject;

namespace zaltanix.game {
    public class TaskInitWarehouses : Task
    {
        /// <summary>
        /// The id selects the cached "localplayer" binding from DIGameDataInstaller, so this is the
        /// shared local player model.
        /// </summary>
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;
        [Inject]
        private IGameStaticModel _gameStaticModel;
        [Inject]
        private IWarehouse<Building> _buildingWarehouse;
        [Inject]
        private IWarehouse<zaltanix.core.model.character.Character> _characterWarehouse;
        [Inject]
        private IWarehouse<Inventory> _inventoryWarehouse;
        [Inject]
        private IWarehouse<zaltanix.corebase.Item> _itemWarehouse;
        [Inject]
        private IWarehouse<zaltanix.corebase.Player> _playerWarehouse;
        [Inject]
        ICharacterFactory<Character,CharacterStaticModel,CharacterDynamicModel> characterFactory;
        [Inject]
        private DiContainer _zenject;
        [Inject]
        private Zaltanix.Messaging.IMessageBus _messageBus;

        /// <summary>
        /// Zenject calls an [Inject] method after field injection, so _messageBus is already set
        /// when the subscriptions are made.
        /// </summary>
        [Inject]
        private void OnInject()
        {
            _messageBus.Subscribe<EventRefreshWarehouses>(OnRefreshWarehouses);
            _messageBus.Subscribe<zaltanix.coreserver.calls.gachas.EventGachaCallSuccessful>(OnRefreshWarehouses);
        }

        protected override void DoStart()
        {
            BuildWarehouses();
            Complete();
        }

        /// <summary>
        /// A call that changed the player's objects, or gave prizes, has the warehouses built again.
        /// </summary>
        private void OnRefreshWarehouses(Zaltanix.Messaging.IMessageBusEvent _event)
        {
            BuildWarehouses();
        }

        /// <summary>
        /// Removes both subscriptions made in OnInject, so a destroyed task no longer rebuilds.
        /// </summary>
        private void OnDestroy()
        {
            _messageBus.UnSubscribe<EventRefreshWarehouses>(OnRefreshWarehouses);
            _messageBus.UnSubscribe<zaltanix.coreserver.calls.gachas.EventGachaCallSuccessful>(OnRefreshWarehouses);
        }

        private void BuildWarehouses()
        {
            // Clearing first makes a rebuild replace the old contents rather than add to them, so
            // ids no longer in the model do not remain.
            _buildingWarehouse.Clear();
            _characterWarehouse.Clear();
            _inventoryWarehouse.Clear();
            _itemWarehouse.Clear();
            _playerWarehouse.Clear();

            // Each building is paired with its template through templateId, created by the
            // container so that its own dependencies are injected, and registered under its model
            // id.
            foreach (string id in _gameDynamicModel.Buildings) {
			    BuildingDynamicModel dynamicModel = _gameDynamicModel.GetBuilding(id);
                BuildingStaticModel staticModel = _gameStaticModel.GetBuilding(dynamicModel.templateId);
                Building building = _zenject.Resolve<Building>();
                building.Init(staticModel, dynamicModel);
                _buildingWarehouse.Register(id, building);
			}
            // Each warehouse gets ResolvePending only after its whole group is registered, and
            // before the next group is built.
            _buildingWarehouse.ResolvePending();

			foreach (string id in _gameDynamicModel.Items) {
				ItemDynamicModel itemDynamic = _gameDynamicModel.GetItem(id);
				ItemStaticModel itemStatic = _gameStaticModel.GetItem(itemDynamic.templateId);
				zaltanix.corebase.Item item = _zenject.Resolve<zaltanix.corebase.Item>();
				item.Init(itemStatic, itemDynamic);
                _itemWarehouse.Register(id, item);
			}
            _itemWarehouse.ResolvePending();

			// Inventories come after items: Init receives the item warehouse, which at this point
			// already holds this rebuild's items.
			foreach (string id in _gameDynamicModel.Inventories) {
				InventoryDynamicModel inventoryDynamic = _gameDynamicModel.GetInventory(id);
				InventoryStaticModel inventoryStatic = _gameStaticModel.GetInventory(inventoryDynamic.templateId);
				Inventory inventory = _zenject.Resolve<Inventory>();
				inventory.Init(inventoryStatic, inventoryDynamic, _itemWarehouse, _gameDynamicModel);
                _inventoryWarehouse.Register(id, inventory);
			}
            _inventoryWarehouse.ResolvePending();

            // Characters are created through the factory rather than the container, each one from
            // its dynamic model.
            foreach (string id in _gameDynamicModel.Characters) {
			    CharacterDynamicModel dynamicModel = _gameDynamicModel.GetCharacter(id);
                InitCharacter(dynamicModel);
			}

            // The main character comes from GetMainCharacter rather than the Characters list, and
            // is registered under its own id like the others.
            InitCharacter(_gameDynamicModel.GetMainCharacter());

            _characterWarehouse.ResolvePending();

            // Players have no static template, so Init takes only the dynamic model.
            foreach (string id in _gameDynamicModel.Players) {
			    PlayerDynamicModel playerDynamicModel = _gameDynamicModel.GetPlayer(id);
                Player player = _zenject.Resolve<Player>();
                player.Init(playerDynamicModel);
                _playerWarehouse.Register(id, player);
			}
            _playerWarehouse.ResolvePending();
		}

        /// <summary>
        /// Looks up the template by the model's templateId and registers the factory's character
        /// under the dynamic model's own id.
        /// </summary>
        private void InitCharacter(CharacterDynamicModel dynamicModel)
        {
            CharacterStaticModel staticModel = _gameStaticModel.GetCharacter(dynamicModel.templateId);
            zaltanix.core.model.character.Character character = characterFactory.Create(staticModel, dynamicModel);
            _characterWarehouse.Register(dynamicModel.id, character);
        }
	}
}
