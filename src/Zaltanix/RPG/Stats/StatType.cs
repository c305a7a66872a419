using Zaltanix.Lang;

namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// The kind of a stat. A game adds its own stats as static fields of a derived class.
	/// </summary>
	public class StatType : EnumBaseType
	{
		public static readonly StatType NONE = new StatType("NONE");
		public static readonly StatType HP = new StatType("HP");

		public StatType(string name) : base(name)
		{
		}
	}
}
