/*
 * Pairs a slot position with an item id; NullSlot, at position -1, is the shared sentinel for a
 * missing slot and is compared by reference.
 */
using Newtonsoft.Json;

namespace zaltanix.corebase
{
    public class Slot
    {
        public static readonly Slot NullSlot = new Slot(-1, string.Empty);
        [JsonProperty]
        public int position;
        [JsonProperty]
        public string itemId;

        /// <summary>
        /// Holds the same values as NullSlot but is a distinct instance, so reference checks never
        /// treat a new Slot as missing.
        /// </summary>
        public Slot() : this(-1, string.Empty)
        {            
        }

        [JsonConstructor]
        internal Slot(int position, string itemId)
        {
            this.position = position;
            this.itemId = itemId;
        }
    }
}
