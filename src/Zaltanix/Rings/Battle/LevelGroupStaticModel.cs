namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// A group of battle levels within a level area.
	/// </summary>
	public class LevelGroupStaticModel
	{
		public BattleLevelStaticModel[] levels;
	}
}
