/*
 * An item's own saved state; Item reads and writes its id, quantity and level here.
 */
namespace zaltanix.corebase
{
    public class ItemDynamicModel
    {
        public string id;
        public string templateId;
        public int quantity;
        public int level;
    }
}
