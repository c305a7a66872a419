namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// A character's id, level and experience at one moment of the battle: a killed enemy, or one
	/// of the player's characters before the battle's rewards.
	/// </summary>
	public struct DynamicCharacterPreBattleInfo
	{
		public string id;
		public int level;
		public int xp;

		public DynamicCharacterPreBattleInfo(string id, int level)
			: this(id, level, 0)
		{
		}

		public DynamicCharacterPreBattleInfo(string id, int level, int xp)
		{
			this.id = id;
			this.level = level;
			this.xp = xp;
		}
	}
}
