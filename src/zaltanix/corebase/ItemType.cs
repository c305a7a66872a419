/*
 * An item's type; Item.Init parses the template's type string into one.
 */
using Zaltanix.Lang;

namespace zaltanix.corebase
{
    public class ItemType : EnumBaseType
    {
        public ItemType(string name) : base(name)
        {
        }
    }
}
