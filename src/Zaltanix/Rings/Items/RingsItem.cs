/*
 * Rings item that, on Init, stores its template and data, resolves its type and categories through
 * the Rings-specific enum types, and rebuilds its stat modifier list. Modifiers come from the
 * parallel StatsModified and StatsModifiedValues arrays, parsed with the item's Level.
 */
using Zaltanix.ExtensionMethods;
using Zaltanix.Lang;
using Zaltanix.Rings.RPG;
using Zaltanix.RPG.Stats;
using zaltanix.corebase;
using System.Collections.Generic;

namespace Zaltanix.Rings.Items
{
	public class RingsItem : Item
	{
		public RingsItem() { }

		public override void Init(ItemStaticModel template, ItemDynamicModel data)
		{
			Template = template;
			Data = data;
			Type = EnumBaseType.Parse<ItemType, RingsItemType>(template.type);
			Categories = EnumBaseType.Parse<ItemCategory, RingsItemCategory>(template.Categories);

			modifiers = new List<StatModifier>();

			CreateAndSetModifiers();
		}

		protected override void CreateAndSetModifiers()
		{
			var statFactory = new StatModifierFactory();

			modifiers = new List<StatModifier>();
			// Entry i of StatsModified pairs with entry i of StatsModifiedValues. Empty names and
			// names that parse to StatType.NONE are skipped, so the list can be shorter than the
			// arrays.
			for (int i = 0; i < StatsModified.Length; i++)
			{
				if (string.IsNullOrEmpty(StatsModified[i]))
				{
					continue;
				}

				StatType statType = EnumBaseType.Parse<StatType, Rings.RPG.RingsStatType>(StatsModified[i]);

				if (statType != StatType.NONE)
				{
					var statMod = statFactory.Parse(StatsModifiedValues[i], Level, statType);
					modifiers.Add(statMod);
				}
			}
		}
	}

	public class RingsItemCategory : ItemCategory
	{
		public RingsItemCategory(string name) : base(name) { }

		public static readonly ItemCategory SLOT = new ItemCategory("SLOT");
		public static readonly ItemCategory MEMORIES = new ItemCategory("MEMORIES");
	}
}
