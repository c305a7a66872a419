using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Config.ConfigGame
{
	/// <summary>
	/// A stat the AI compares its targets by.
	/// </summary>
	[System.Serializable]
	public class StatOperator
	{
		public STAT_TYPE stat;
	}
}
