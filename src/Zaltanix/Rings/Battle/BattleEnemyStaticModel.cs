namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// One fighter of a wave: a character template at a level, or, with no template, the id of a
	/// character the player has.
	/// </summary>
	public class BattleEnemyStaticModel
	{
		public string id;
		public string templateId;
		public int level;
	}
}
