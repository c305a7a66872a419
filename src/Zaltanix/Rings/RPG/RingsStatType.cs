/*
 * Declares the game's stats as static StatType instances made by name; the attack effect passes
 * this type to EnumBaseType.Parse when it reads a stat name from a skill parameter.
 */
using Zaltanix.RPG.Stats;

namespace Zaltanix.Rings.RPG
{
	/// <summary>
	/// The game's stats: the fighting values, and the statuses that buffs switch on (1) and off.
	/// </summary>
	public class RingsStatType : StatType
	{
		/// <summary>
		/// In every instance here the name given matches the field name, including CONFUSSION as
		/// spelled.
		/// </summary>
		public static readonly RingsStatType ATK = new RingsStatType("ATK");
		public static readonly RingsStatType DEF = new RingsStatType("DEF");
		public static readonly RingsStatType INTE = new RingsStatType("INTE");
		public static readonly RingsStatType AGI = new RingsStatType("AGI");
		public static readonly RingsStatType MAG_DEF = new RingsStatType("MAG_DEF");
		public static readonly RingsStatType CRIT = new RingsStatType("CRIT");
		public static readonly RingsStatType CRIT_DMG = new RingsStatType("CRIT_DMG");
		public static readonly RingsStatType BARRIER_HP = new RingsStatType("BARRIER_HP");
		public static readonly RingsStatType INVULNERABLE = new RingsStatType("INVULNERABLE");
		public static readonly RingsStatType CONFUSSION = new RingsStatType("CONFUSSION");
		public static readonly RingsStatType SLEEP = new RingsStatType("SLEEP");
		public static readonly RingsStatType DEFERRED_DAMAGE = new RingsStatType("DEFERRED_DAMAGE");
		public static readonly RingsStatType STUNNED = new RingsStatType("STUNNED");
		public static readonly RingsStatType PROVOKED = new RingsStatType("PROVOKED");
		public static readonly RingsStatType PROVOKER = new RingsStatType("PROVOKER");

		/// <summary>
		/// Only forwards the name to StatType; the type keeps no state of its own.
		/// </summary>
		public RingsStatType(string name) : base(name)
		{
		}
	}
}
