using System;
using System.Globalization;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// Makes stat modifiers. The trailing flag makes a modifier permanent (see StatModifier); the
	/// amounts are given positive, and the Sub forms take them away.
	/// </summary>
	public class StatModifierFactory
	{
		public StatModifier CreateAddModifier(StatType type, string source, float value, bool permanent = false)
		{
			return new StatModifier(type, source, value, false, permanent);
		}

		public StatModifier CreateSubModifier(StatType type, string source, float value, bool permanent = false)
		{
			return new StatModifier(type, source, -value, false, permanent);
		}

		public StatModifier CreateMultModifier(StatType type, string source, float value, bool permanent = false)
		{
			return new StatModifier(type, source, value, true, permanent);
		}

		public StatModifier CreateSubMultModifier(StatType type, string source, float value, bool permanent = false)
		{
			return new StatModifier(type, source, -value, true, permanent);
		}

		/// <summary>
		/// Reads a value of the static data as an add modifier for that level: the amounts by level
		/// are separated by commas ("5,8,12"), levels count from 0, and a level past the last amount
		/// takes the last one, so a single amount holds for every level.
		/// </summary>
		public StatModifier Parse(string value, int level, StatType type)
		{
			string[] amounts = value.Split(',');
			string amount = amounts[Math.Max(0, Math.Min(level, amounts.Length - 1))];
			return CreateAddModifier(type, type.ToString(), float.Parse(amount, CultureInfo.InvariantCulture));
		}
	}
}
