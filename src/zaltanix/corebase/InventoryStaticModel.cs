/*
 * Per-inventory template data; size and upgrade_cost are indexed by inventory level.
 */
namespace zaltanix.corebase
{
    public class InventoryStaticModel
    {
        public string id;
        public bool affect_owner;
        public int[] size;
        public string upgrade_resource;
        public int[] upgrade_cost;
        public string[] slot_groups;
    }
}
