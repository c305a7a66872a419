using System.Collections.Generic;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// The stats of one holder, each type once. A stat the holder was not given (a status such as
	/// being stunned) starts at 0 the first time it is read or modified.
	/// </summary>
	public class StatCollection
	{
		private readonly Dictionary<StatType, Stat> _stats = new Dictionary<StatType, Stat>();

		public void AddStat(StatType type, float baseValue)
		{
			_stats[type] = new Stat(type, baseValue);
		}

		public bool HasStat(StatType type)
		{
			return _stats.ContainsKey(type);
		}

		public Stat GetStat(StatType type)
		{
			Stat stat;
			if (!_stats.TryGetValue(type, out stat))
			{
				stat = _stats[type] = new Stat(type, 0);
			}
			return stat;
		}

		public List<IStat> GetStats()
		{
			return new List<IStat>(_stats.Values);
		}

		public void AddModifier(StatModifier modifier)
		{
			GetStat(modifier.type).AddModifier(modifier);
		}

		public void AddModifierList(List<StatModifier> modifiers)
		{
			foreach (StatModifier modifier in modifiers)
			{
				AddModifier(modifier);
			}
		}

		public void RemoveModifier(StatModifier modifier)
		{
			GetStat(modifier.type).RemoveModifier(modifier);
		}
	}
}
