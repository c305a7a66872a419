using System.Collections.Generic;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.Gameplay.Skill;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A character of the player as the menus and the battle see it: its template and data. Its stats are the template's at its level,
	/// changed by the items it has equipped: at first those of its inventories that affect their
	/// owner.
	/// </summary>
	public class RingsCharacterModel : Character
	{
		private List<Item> _equippedItems = new List<Item>();

		public RingsCharacterModel(RingsCharacterStaticModel template, RingsCharacterDynamicModel data, Dictionary<string, LevelingStaticModel> leveling, Dictionary<string, Inventory> inventories)
		{
			Init(template, data);
			foreach (Inventory inventory in inventories.Values)
			{
				if (inventory.IsOwnerAffected)
				{
					_equippedItems.AddRange(inventory.GetItems());
				}
			}
		}

		public RingsCharacterStaticModel staticModel { get { return (RingsCharacterStaticModel)Template; } }
		public RingsCharacterDynamicModel dynamicModel { get { return (RingsCharacterDynamicModel)Data; } }

		public string staticId { get { return TemplateId; } }
		public string name { get { return staticModel.name; } }
		/// <summary>
		/// The template's rarity, one more for each evolution.
		/// </summary>
		public int rarity { get { return staticModel.rarity + dynamicModel.evolution; } }
		public string View { get { return staticModel.view; } }
		public ELEMENT_TYPE ElementType { get { return staticModel.Element; } }
		public ROL_TYPE ROL { get { return staticModel.ROL; } }
		public int MaxLevel { get { return staticModel.max_level; } }
		public float percent_xp { get { return dynamicModel.percent_xp; } }
		public string[] InventoriesIDs { get { return dynamicModel.inventories; } }
		public IEnumerable<string> SkillsList { get { return staticModel.Skills; } }
		public string LocalizedName { get { return staticModel.LocalizedName; } }

		public int GetLevel()
		{
			return Level;
		}

		/// <summary>
		/// The stats the character has at that level, with its equipped items.
		/// </summary>
		public StatCollection CreateStats(int level)
		{
			StatCollection stats = staticModel.CreateStats(level);
			foreach (Item item in _equippedItems)
			{
				stats.AddModifierList(item.modifiers);
			}
			return stats;
		}

		public List<IStat> GetStats()
		{
			return CreateStats(Level).GetStats();
		}

		public void EquipItem(Item item)
		{
			if (!_equippedItems.Contains(item))
			{
				_equippedItems.Add(item);
			}
		}

		public void UnEquipItem(Item item)
		{
			_equippedItems.Remove(item);
		}

		public SkillDynamicModel GetDynamicSkillByName(string name)
		{
			return dynamicModel.GetSkillByID(name);
		}
	}
}
