/*
 * Persistent state of one inventory: its id, template id, level and slots. The slots are kept in a
 * dictionary keyed by slot position and exposed to JSON as a list. Lookups that miss return the
 * shared Slot.NullSlot sentinel instead of null, and callers compare it by reference.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
    public class InventoryDynamicModel
    {
        public string id;
        public string templateId;
        public int level;
        /// <summary>
        /// Json.NET ignores non-public fields by default, so slot data is saved and loaded only
        /// through the slots property.
        /// </summary>
        internal Dictionary<int, Slot> _slots = new Dictionary<int, Slot>();
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<Slot> slots
        {
            // Builds a new list on every read, so edits to the returned list do not reach _slots;
            // Replace makes the serializer pass a complete list to the setter.
            get { return new List<Slot>(_slots.Values); }
            set
            {
                _slots.Clear();
                foreach (var slot in value)
                {
                    // Dictionary.Add throws ArgumentException if two incoming slots share a
                    // position.
                    _slots.Add(slot.position, slot);
                }
            }
        }

        public Slot GetSlotByPosition(int position)
        {
            Slot slot = null;
            if (_slots.TryGetValue(position, out slot))
            {
                return slot;
            }
            else
            {
                return Slot.NullSlot;
            }
        }

        public Slot GetSlotByItemId(string itemId)
        {
            // Linear search; if several slots hold the same item id, the first in enumeration
            // order is returned.
            foreach (Slot slot in _slots.Values)
            {
                if (slot.itemId == itemId)
                {
                    return slot;
                }
            }
            return Slot.NullSlot;
        }

        public void SetSlot(int position, string itemId)
        {
            Slot slot = GetSlotByPosition(position);
            if (slot == Slot.NullSlot)
            {
                slot = new Slot();
                slot.position = position;
                _slots.Add(position, slot);
            }
            slot.itemId = itemId;
        }

        public void RemoveSlot(Slot slot)
        {
            RemoveSlot(slot.position);
        }

        public void RemoveSlot(int position)
        {
            if (_slots.ContainsKey(position))
            {
                _slots.Remove(position);
            }
        }

        public void SetOrRemoveSlot(int position, string itemId)
        {
            // A null or empty item id means removal, which does nothing if the position has no
            // slot.
            if (string.IsNullOrEmpty(itemId))
            {
                RemoveSlot(position);
            }
            else
            {
                SetSlot(position, itemId);
            }
        }

        public int Count()
        {
            return _slots.Count;
        }
    }
}
