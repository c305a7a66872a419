/*
 * Resource kinds as an enum whose Description attributes hold each kind's lowercase string key. A
 * separate struct repeats those keys as string constants, usable where a compile-time constant
 * string is required.
 */
using System.ComponentModel;

namespace Zaltanix.Rings.Config
{
	public enum RESOURCE_TYPE
	{
		[Description("none")] NONE,
		[Description("gold")] GOLD,
		[Description("gems")] GEMS,
		[Description("energy")] ENERGY,
		[Description("basic_runes")] BASIC_RUNES,
		[Description("premium_runes")] PREMIUM_RUNES,
        [Description("basic_runes_ld")] BASIC_RUNES_LD,
        [Description("premium_runes_ld")] PREMIUM_RUNES_LD,
		[Description("time")] TIME,
		[Description("arena_tickets")] ARENA_TICKETS,
		[Description("tech")] TECH,
		/// <summary>
		/// The key for PRESTIGE is arena_points, and ResourceNames.PRESTIGE matches it.
		/// </summary>
		[Description("arena_points")] PRESTIGE
	}

	/// <summary>
	/// Has no constants for BASIC_RUNES_LD or PREMIUM_RUNES_LD.
	/// </summary>
	public struct ResourceNames
	{
		public const string NONE = "none";
		public const string GOLD = "gold";
		public const string GEMS = "gems";
		public const string ENERGY = "energy";
		public const string BASIC_RUNES = "basic_runes";
		public const string PREMIUM_RUNES = "premium_runes";
		public const string TIME = "time";
		public const string ARENA_TICKETS = "arena_tickets";
		public const string TECH = "tech";
		public const string PRESTIGE = "arena_points";
	}
}
