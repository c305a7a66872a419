/*
 * Item template with a JSON-loaded sell price array and the stat modifiers it grants; ItemFactory
 * builds instances through the internal constructors.
 */
using Zaltanix.RPG.Stats;
using zaltanix.corebase;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaltanix.Rings.Items
{
	public class RingsItemStaticModel : ItemStaticModel
	{
		[JsonProperty]
		int[] sell_price;

		/// <summary>
		/// Returns a copy, so callers cannot change the template's prices.
		/// </summary>
		[JsonIgnore]
		public int[] SellPrice { get => (int[]) sell_price.Clone(); }
    
		public List<StatModifier> modifiers { get; private set; }
    
		internal RingsItemStaticModel(List<StatModifier> modifiers)
		{
			this.modifiers = modifiers;
		}

		internal RingsItemStaticModel(StatModifier modifier)
		{
			modifiers = new List<StatModifier>() { modifier };
		}
	}

	/// <summary>
	/// Item type is the type of weapon/main equipment/etc
	/// </summary>
	class RingsItemType : ItemType
	{
		public RingsItemType(string name) : base(name) { }

		public static readonly ItemType MEMORIES = new ItemType("MEMORIES");	// equipment
	}

}
