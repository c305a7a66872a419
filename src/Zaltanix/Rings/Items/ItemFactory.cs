/*
 * Static helpers that wrap one stat modifier, or a copied list of them, in a new
 * RingsItemStaticModel; a null argument is logged as an error.
 */
using System.Collections.Generic;
using Zaltanix.ExtensionMethods;
using Zaltanix.RPG.Stats;
using UnityEngine;

namespace Zaltanix.Rings.Items
{
	public class ItemFactory
	{
		public ItemFactory() { }

		public static RingsItemStaticModel Create(List<StatModifier> modifiers)
		{
			if (modifiers.IsNull())
			{
				Debug.LogError("#ItemFactory# trying to create an item with null list of modifiers");
			}

			// Copies into a new list so later changes to the caller's list do not reach the item;
			// the modifier objects themselves are shared.
			var staticModifiers = new List<StatModifier>();
			foreach (StatModifier modifier in modifiers)
			{
				staticModifiers.Add(modifier);
			}

			return new RingsItemStaticModel(staticModifiers);
		}

		public static RingsItemStaticModel Create(StatModifier modifier)
		{
			if (modifier.IsNull())
			{
				Debug.LogError("#ItemFactory# trying to create an item with null modifier");
			}

			return new RingsItemStaticModel(modifier);
		}
	}
}
