/*
 * Combines an InventoryStaticModel template with an InventoryDynamicModel state object and
 * resolves the item ids kept in the state's slots to Item objects through an IWarehouse<Item>.
 * Each slot position has an allowed ItemCategory. Adding an item either merges its quantity into
 * an item of the same template already held, or places the item in the first position that accepts
 * it. Capacity and upgrade cost come from the template arrays, indexed by the current level. Init
 * must run before any other member is used, either through the four-argument constructor or after
 * the injected parameterless one, since every member reads fields that Init sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Frameworks.MVC;
using Zenject;
using Zaltanix.Lang;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
    public class Inventory : IModel
    {
        public InventoryStaticModel Template { get; protected set; }
        public InventoryDynamicModel Data { get; protected set; }
        public string Id { get { return Data.id; } set { Data.id = value; } }
        public string TemplateId { get { return Template.id; } }
        public bool IsOwnerAffected { get { return Template.affect_owner; } }
        /// <summary>
        /// Template.size and Template.upgrade_cost are indexed by Data.level, so the level must be
        /// a valid index into both arrays.
        /// </summary>
        public int Size { get { return Template.size[Data.level]; } }
        public int UpgradeCost { get { return Template.upgrade_cost[Data.level]; } }
        public int Level { get { return Data.level; } }
        public ItemCategory[] CategoriesAllowed { get; protected set; }
        protected IWarehouse<Item> itemsWarehouse;
        protected IGameDynamicModel gameDynamicModel;

        [Inject]
        public Inventory()
        {
        }

        public Inventory(InventoryStaticModel template, InventoryDynamicModel data, IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel)
        {
            this.Init(template, data, itemsWarehouse, gameDynamicModel);
        }

        public virtual void Init(InventoryStaticModel template, InventoryDynamicModel data, IWarehouse<Item> itemsWarehouse, IGameDynamicModel gameDynamicModel)
        {
            this.itemsWarehouse = itemsWarehouse;
            this.gameDynamicModel = gameDynamicModel;
            this.Template = template;
            this.Data = data;
            // CategoriesAllowed is sized to the largest size, which is the last size entry, not
            // the current level's size; FindFreeValidSlotForItem searches only the current Size.
            int size = template.size[template.size.Length - 1];
            this.CategoriesAllowed = new ItemCategory[size];
            // Slot categories are parsed from slot_groups, and positions past the parsed list
            // reuse its last category: a largest size of 5 with parsed groups A and B gives A, B,
            // B, B, B. At least one group is required, because groups[groups.Length - 1] is read.
            ItemCategory[] groups = EnumBaseType.Parse<ItemCategory, ItemCategory>(template.slot_groups);
            for (int i = 0; i < this.CategoriesAllowed.Length; i++)
            {
                if (i < groups.Length)
                {
                    this.CategoriesAllowed[i] = groups[i];
                }
                else
                {
                    this.CategoriesAllowed[i] = groups[groups.Length - 1];
                }
            }
        }

        public Item GetItemBySlotPosition(int slotPosition)
        {
            Item item = null;
            Slot slot = this.Data.GetSlotByPosition(slotPosition);
            // NullSlot is a shared sentinel compared by reference, so an empty position leaves the
            // result null without a warehouse lookup.
            if (slot != Slot.NullSlot)
            {
                item = this.itemsWarehouse.Find(slot.itemId);
            }
            return item;
        }

        public void SetOrRemoveSlot(int sourceSlotId, string targetItemId)
        {
            this.Data.SetOrRemoveSlot(sourceSlotId, targetItemId);
        }

        public bool CanStoreItem(Item item)
        {
            int slotPosition = this.FindFreeValidSlotForItem(item);
            if (slotPosition > -1)
            {
                return true;
            }
            return false;
        }

        private int FindFreeValidSlotForItem(Item item)
        {
            // Scans positions 0 to Size - 1 in order and returns the first valid one, or -1; a
            // position that already holds the same template also counts as valid, not only an
            // empty one.
            for (int i = 0; i < this.Size; i++)
            {
                if (this.IsValidSlot(i, item))
                {
                    return i;
                }
            }
            return -1;
        }

        public bool IsValidSlot(int slotIndex, Item item)
        {
            // slotIndex must be below CategoriesAllowed.Length, which is the template's largest
            // size.
            ItemCategory itemCategory = this.CategoriesAllowed[slotIndex];
            // A slot accepts the item when the slot's category is ALL or is one of the item's
            // categories; beyond that, the slot must be empty or already hold an item with the
            // same template id.
            if (itemCategory == ItemCategory.ALL || Array.IndexOf<ItemCategory>(item.Categories, itemCategory) >= 0)
            {
                Item slotItem = this.GetItemBySlotPosition(slotIndex);
                if (slotItem != null)
                {
                    if (item.Template.id == slotItem.Template.id)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        public Item GetitemByTemplate(string templateName)
        {
            Item usableItem = null;
            Item noUsableItem = null;
            // Walks the slots in dictionary order and stops at the first same-template item with
            // positive Quantity; otherwise it returns the last same-template item seen with zero
            // or negative Quantity, or null if no item matches.
            foreach (Slot slot in Data._slots.Values) {
                Item itemFound = itemsWarehouse.Find(slot.itemId);
                if (itemFound != null && itemFound.Template.id == templateName) {
                    if (itemFound.Quantity > 0) {
                        usableItem = itemFound;
                        break;
                    }
                    else {
                        noUsableItem = itemFound;
                    }
                }
            }
            if (usableItem == null) {
                return noUsableItem;
            }
            return usableItem;
        }

        public List<Item> GetItems() {
            List<Item> items = new List<Item>();
            foreach (Slot slot in Data._slots.Values) {
                Item itemFound = itemsWarehouse.Find(slot.itemId);
                // Items with zero or negative Quantity are left out.
                if (itemFound != null && itemFound.Quantity > 0) {
                    items.Add(itemFound);
                }
            }
            return items;
        }

        public bool AddItem(Item item)
        {
            int slotPosition = this.FindFreeValidSlotForItem(item);
            if (slotPosition > -1)
            {
                return this.DoAddItemAtSlot(slotPosition, item);
            }
            return false;
        }

        public bool AddItemAtSlot(int slotPosition, Item item)
        {
            if (IsValidSlot(slotPosition, item))
            {
                return this.DoAddItemAtSlot(slotPosition, item);
            }
            return false;
        }

        private bool DoAddItemAtSlot(int slotPosition, Item item)
        {
            // An item id already present in any slot is rejected, so one item cannot occupy two
            // positions.
            if (Contains(item.Id))
            {
                return false;
            }
            // A same-template item anywhere in the inventory absorbs the new one, regardless of
            // slotPosition: an existing Quantity of 3 plus a new Quantity of 5 gives 8, and a new
            // Quantity of 0 still adds 1. The added item gets no slot of its own, and the method
            // still returns true.
            Item itemSamekind = GetitemByTemplate(item.TemplateId);
            if (itemSamekind != null)
            {
                itemSamekind.Quantity += Math.Max(item.Quantity, 1);
            }
            else
            {
                // SetSlot creates the slot if it does not exist, or overwrites the slot's item id
                // if it does.
                Data.SetSlot(slotPosition, item.Id);
            }
            return true;
        }

        public void RemoveSlot(int slotId)
        {
            // The slot is read before Data.RemoveSlot drops it, because its itemId is needed
            // afterwards to unregister the item and remove it from the dynamic model.
            var slot = Data.GetSlotByPosition(slotId);
            Data.RemoveSlot(slotId);
            itemsWarehouse.Unregister(slot.itemId);
            gameDynamicModel.RemoveItem(slot.itemId);
        }

        internal void Remove(Item item)
        {
            // Only the first slot holding the item is removed, and the warehouse and dynamic model
            // keep the item. The break also ends the loop before the dictionary, which the removal
            // has changed, is enumerated again; continuing would throw InvalidOperationException.
            foreach (Slot slot in Data._slots.Values)
            {
                if (slot.itemId == item.Id)
                {
                    Remove(slot);
                    break;
                }
            }
        }

        internal void Remove(Slot slot)
        {
            Data.RemoveSlot(slot);
        }

        public bool Contains(string itemId)
        {
            // Linear scan over the slots by item id.
            return Data.GetSlotByItemId(itemId) != Slot.NullSlot;
        }

        public Item GetItemById(string itemId)
        {
            if (Data.GetSlotByItemId(itemId) != Slot.NullSlot) {
                return itemsWarehouse.Find(itemId);
            }
            return null;
        }

        public int GetSlotPostion(Item item) 
        {
            // Registers the item in the warehouse only when no same-template item is held. The
            // result is the item's own slot position when it has no same-template match or is that
            // match itself; otherwise it is the match's position, since a merged item has no slot.
            // An item without a slot yields NullSlot's position, -1.
            var itemSameKind = GetitemByTemplate(item.TemplateId);
            if (itemSameKind == null)
            {
                itemsWarehouse.Register(item.Id, item);
            }
            if (itemSameKind == null || itemSameKind.Id == item.Id)
            {
                return Data.GetSlotByItemId(item.Id).position;
            }
            return Data.GetSlotByItemId(itemSameKind.Id).position;
        }
    }
}
