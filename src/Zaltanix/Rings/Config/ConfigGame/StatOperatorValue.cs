using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Config.ConfigGame
{
	/// <summary>
	/// An AI condition on a stat: its current value as a percent of its base, compared with
	/// percent by oper.
	/// </summary>
	[System.Serializable]
	public class StatOperatorValue
	{
		public STAT_TYPE stat;
		public TYPE_OPERATOR oper;
		public float percent;
	}
}
