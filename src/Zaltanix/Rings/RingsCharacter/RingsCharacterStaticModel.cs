using System.Collections.Generic;
using zaltanix.core.model.character;
using Zaltanix.Lang;
using Zaltanix.Rings.RPG;
using Zaltanix.RPG.Stats;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A character's template: looks, class, element, skills, and what evolving it costs.
	/// </summary>
	public class RingsCharacterStaticModel : CharacterStaticModel
	{
		public string name;
		public string LocalizedName { get { return LanguageWrapper.Get(id + "_NAME", LanguageSheetType.CHARACTERS); } }
		public string LocalizedSubtitle { get { return LanguageWrapper.Get(id + "_SUBTITLE", LanguageSheetType.CHARACTERS); } }
		public string view;
		public int max_level;
		public ELEMENT_TYPE Element;
		public ROL_TYPE ROL;
		public CLASS_TYPE CLASS;
		public string[] Skills = new string[0];
		public string[] EvolutionResources = new string[0];
		public int[] EvolutionAmount = new int[0];
		public string[] EvolutionItems = new string[0];
		public int[] EvolutionQuantity = new int[0];
		public int FragmentsToInvoke;
		/// <summary>
		/// The items the character's equipment slots take, and the level each slot allows.
		/// </summary>
		public string[] SlotItems = new string[0];
		public int[] SlotLevels = new int[0];
		/// <summary>
		/// The character's stats, with, by the same index, their values at level 0 and what each
		/// level adds to them.
		/// </summary>
		public string[] Stats = new string[0];
		public float[] StatsBase = new float[0];
		public float[] StatsPerLevel = new float[0];

		/// <summary>
		/// A stat's value shown for a character the player does not have.
		/// </summary>
		public class FakeStat
		{
			public StatType type;
			public float baseValue;
			public float currentValue;
		}

		/// <summary>
		/// The character's stats at that level, each type once.
		/// </summary>
		public StatCollection CreateStats(int level)
		{
			var stats = new StatCollection();
			for (int i = 0; i < Stats.Length; i++)
			{
				stats.AddStat(EnumBaseType.Parse<StatType, RingsStatType>(Stats[i]), StatsBase[i] + StatsPerLevel[i] * level);
			}
			return stats;
		}

		/// <summary>
		/// The stats at level 0, as the template gives them.
		/// </summary>
		public List<FakeStat> GetStaticStats()
		{
			return CreateStats(0).GetStats().ConvertAll(stat => new FakeStat { type = stat.Type, baseValue = stat.GetBaseValue(), currentValue = stat.GetCurrentValue() });
		}
	}
}
