using System.Collections.Generic;
using Zaltanix.Lang;
using Zaltanix.RPG.Stats;

namespace zaltanix.corebase
{
    /// <summary>
    /// An item the player has: its template, and its own count and level.
    /// </summary>
    public class Item
    {
        public ItemStaticModel Template { get; protected set; }
        public ItemDynamicModel Data { get; protected set; }
        public ItemType Type { get; protected set; }
        public ItemCategory[] Categories { get; protected set; }

        public string Id { get { return Data.id; } set { Data.id = value; } }
        public string TemplateId { get { return Template.id; } }
        public int Quantity { get { return Data.quantity; } set { Data.quantity = value; } }
        /// <summary>
        /// Setting the level makes the item's modifiers again, for the new level.
        /// </summary>
        public int Level { get { return Data.level; } set { Data.level = value; CreateAndSetModifiers(); } }
        public string[] CraftingMaterials { get { return Template.CraftingMaterials; } }
        public int[] CraftingAmount { get { return Template.CraftingAmount; } }
        public string[] StatsModified { get { return Template.StatsModified; } }
        public string[] StatsModifiedValues { get { return Template.StatsModifiedValues; } }
        /// <summary>
        /// The localisation key of the item's description.
        /// </summary>
        public string DescriptionKey { get { return TemplateId + "_DESCRIPTION"; } }
        /// <summary>
        /// The stat modifiers the item gives the character that carries it.
        /// </summary>
        public List<StatModifier> modifiers { get; protected set; } = new List<StatModifier>();

        public virtual void Init(ItemStaticModel template, ItemDynamicModel data)
        {
            Template = template;
            Data = data;
            Type = EnumBaseType.Parse<ItemType>(template.type);
            Categories = EnumBaseType.Parse<ItemCategory, ItemCategory>(template.Categories);
            CreateAndSetModifiers();
        }

        /// <summary>
        /// Makes the stat modifiers the item gives; a plain item gives none.
        /// </summary>
        protected virtual void CreateAndSetModifiers()
        {
        }
    }
}
