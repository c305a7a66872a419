using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.controllers;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace zaltanix.corebase
{
    /// <summary>
    /// Crafting and improving items with the materials of an inventory; the server is told after
    /// the change is made here.
    /// </summary>
    public class ItemSystem
    {
        /// <summary>
        /// A recipe whose first material is this is a raw material, which is not crafted.
        /// </summary>
        public const string NO_MATERIAL = "none";

        [Inject]
        private IWarehouse<Item> _itemWarehouse;
        [Inject]
        private IGameStaticModel _gameStaticModel;
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;
        [Inject]
        private DiContainer _container;
        [Inject]
        private CallFactory _callFactory;
        [Inject]
        private ServerTimeController _serverTime;

        /// <summary>
        /// Makes one item of that template from the inventory's materials and puts it there, on the
        /// stack of its kind if there is one; false when a material is short or there is no room.
        /// </summary>
        public bool CraftItem(string itemTemplateId, Inventory inventory)
        {
            ItemStaticModel template = _gameStaticModel.GetItem(itemTemplateId);
            if (template == null || !HasMaterials(template, inventory))
                return false;
            var data = new ItemDynamicModel { id = Guid.NewGuid().ToString("N"), templateId = itemTemplateId, quantity = 1 };
            Item item = _container.Resolve<Item>();
            item.Init(template, data);
            Item sameKind = inventory.GetitemByTemplate(itemTemplateId);
            if (!inventory.CanStoreItem(item))
                return false;
            UseMaterials(template, inventory);
            inventory.AddItem(item);
            if (sameKind == null)
            {
                _itemWarehouse.Register(item.Id, item);
                _gameDynamicModel.SetItem(item.Id, data);
            }

            CallCraftItem call = _callFactory.Create<CallCraftItem>();
            call.StaticItemId = itemTemplateId;
            call.DynamicItemId = sameKind != null ? sameKind.Id : item.Id;
            call.TargetInventory = inventory.Id;
            call.Time = _serverTime.GetServerTimestamp();
            call.Call();
            return true;
        }

        /// <summary>
        /// Raises the item one level for the materials of its recipe; false when one is short.
        /// </summary>
        public bool ImproveItem(string itemId, Inventory resourcesInventory)
        {
            Item item = _itemWarehouse.Find(itemId);
            if (item == null || !HasMaterials(item.Template, resourcesInventory))
                return false;
            UseMaterials(item.Template, resourcesInventory);
            item.Level++;

            CallImproveItem call = _callFactory.Create<CallImproveItem>();
            call.DynamicItemId = itemId;
            call.Time = _serverTime.GetServerTimestamp();
            call.Call();
            return true;
        }

        private static bool HasMaterials(ItemStaticModel template, Inventory inventory)
        {
            for (int i = 0; i < template.CraftingMaterials.Length; i++)
            {
                if (template.CraftingMaterials[i] == NO_MATERIAL)
                    return false;
                Item material = inventory.GetitemByTemplate(template.CraftingMaterials[i]);
                if (material == null || material.Quantity < template.CraftingAmount[i])
                    return false;
            }
            return true;
        }

        private static void UseMaterials(ItemStaticModel template, Inventory inventory)
        {
            for (int i = 0; i < template.CraftingMaterials.Length; i++)
                inventory.GetitemByTemplate(template.CraftingMaterials[i]).Quantity -= template.CraftingAmount[i];
        }
    }
}
