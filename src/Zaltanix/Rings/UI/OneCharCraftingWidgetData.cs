/*
 * Bundles the systems, models and callbacks the crafting widget needs. When a character is given,
 * it also collects the template ids of the items in that character's first inventory. showItems
 * then tells the widget whether to build its item list at all.
 */
using System.Collections.Generic;
using Rings.System.SkillSystem;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.RingsCharacter;
using System;

namespace Zaltanix.Rings.UI
{
    public class OneCharCraftingWidgetData : BaseWidgetData
    {
        public ItemSystem itemSystem;
        public SkillSystem skillSystem;
        public IAssetProvider assetProvider;
        public RingsCharacterModel characterModel;
        public RingsCharacterStaticModel staticModel;
        public IWarehouse<Inventory> inventoryWarehouse;
        public IGameStaticModel gameStaticModel;
        public IGameDynamicModel gameDynamicModel;
        /// <summary>
        /// Template ids in the order inventory.GetItems returns them; the widget maps a chosen
        /// position back to an id by this index, and a template held twice appears twice.
        /// </summary>
        public List<string> currentItems;
        public RingsCharacterDynamicModel mainPlayer;
        /// <summary>
        /// The character's first inventory, set by GetItems; it stays null if the character has no
        /// inventory ids or the warehouse lacks that id.
        /// </summary>
        public Inventory inventory;
        public Action<List<string>> itemModifiedCallback;
        public RingsGameStaticModel ringsGameModel;
        public ModelFactory factory;
        /// <summary>
        /// Lets the item info panel send the player on to the map menu.
        /// </summary>
        public bool canFind;


        #region Constructors
        public OneCharCraftingWidgetData(RingsCharacterModel _characterModel, RingsCharacterStaticModel _staticModel,
             RingsCharacterDynamicModel _mainPlayer, IWarehouse<Inventory> _inventoryWarehouse, IGameStaticModel _gameStaticModel, IAssetProvider _assetProvider, ItemSystem _itemSystem,
            SkillSystem _skillSystem, Action<List<string>> _itemModifiedCallback, ModelFactory _factory, RingsGameStaticModel _ringsGameModel, bool _canFind
            )
        {
            canFind = _canFind;
            factory = _factory;
            itemModifiedCallback = _itemModifiedCallback;
            itemSystem = _itemSystem;
            skillSystem = _skillSystem;
            assetProvider = _assetProvider;
            characterModel = _characterModel;
            staticModel = _staticModel;
            inventoryWarehouse = _inventoryWarehouse;
            gameStaticModel = _gameStaticModel;
            mainPlayer = _mainPlayer;
            ringsGameModel = _ringsGameModel;

            // GetItems reads characterModel and inventoryWarehouse, so it runs after every field
            // is assigned; without a character, inventory and currentItems stay null.
            if (characterModel != null)
            {
                GetItems();
            }
        } 

        /// <summary>
        /// Looked up in the warehouse under the id CRAFTING on every read, not cached.
        /// </summary>
        public Inventory playerInventory
        {
            get
            {
                return inventoryWarehouse.Find("CRAFTING");
            }
        }

        /// <summary>
        /// False without a character, or when no item list was built, for example for a character
        /// with no inventory ids.
        /// </summary>
        public bool showItems => characterModel != null && currentItems != null;
        private void GetItems()
        {
            // Only the first inventory id is used; a character with none leaves currentItems null.
            if (characterModel.InventoriesIDs.Length > 0)
            {
                string inventoryID = characterModel.InventoriesIDs[0];
                inventory = inventoryWarehouse.Find(inventoryID);
                if (inventory != null)
                {
                    currentItems = new List<string>();
                    List<Item> items = inventory.GetItems();
                    for (int i = 0; i < items.Count; i++)
                    {
                        currentItems.Add(items[i].TemplateId);
                    }
                }
                else
                {
                    // An id the warehouse cannot find leaves no item list, so showItems turns
                    // false.
                    currentItems = null;
                }
            }
        }

        #endregion
    }
}
