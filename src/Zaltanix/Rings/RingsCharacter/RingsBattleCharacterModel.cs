using System.Collections.Generic;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.RPG.Stats;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A fighter in battle: the character it is made from, its skills, and its own stats for the
	/// battle's level, which the battle's modifiers change without touching the character's.
	/// </summary>
	public class RingsBattleCharacterModel
	{
		private RingsCharacterModel _character;
		private StatCollection _stats;

		/// <summary>
		/// A boss has the same stats as any fighter at its level; the battle only shows it larger.
		/// </summary>
		public RingsBattleCharacterModel(RingsCharacterModel character, List<RingsSkillModel> skills, bool isBoss, int level)
		{
			_character = character;
			_stats = character.CreateStats(level);
			skillsCollection = new SkillsCollection(skills);
			Id = character.Id;
			Level = level;
		}

		public string Id { get; set; }
		public string StaticId { get { return _character.staticId; } }
		public string View { get { return _character.View; } }
		public int Level { get; private set; }
		public ELEMENT_TYPE ElementType { get { return _character.ElementType; } }
		public SkillsCollection skillsCollection { get; private set; }

		public bool HasStat(StatType type)
		{
			return _stats.HasStat(type);
		}

		public IStat GetStat(StatType type)
		{
			return _stats.GetStat(type);
		}

		public List<IStat> GetStats()
		{
			return _stats.GetStats();
		}

		public void AddModifier(StatModifier modifier)
		{
			_stats.AddModifier(modifier);
		}

		public void AddModifierList(List<StatModifier> modifiers)
		{
			_stats.AddModifierList(modifiers);
		}

		public void RemoveModifier(StatModifier modifier)
		{
			_stats.RemoveModifier(modifier);
		}
	}
}
