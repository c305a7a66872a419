using Zaltanix.Lang;

namespace zaltanix.corebase
{
    /// <summary>
    /// What kind of slot an item fits; a slot of category ALL takes any item.
    /// </summary>
    public class ItemCategory : EnumBaseType
    {
        public static readonly ItemCategory ALL = new ItemCategory("ALL");

        public ItemCategory(string name) : base(name)
        {
        }
    }
}
