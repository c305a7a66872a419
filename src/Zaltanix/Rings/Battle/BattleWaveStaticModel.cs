using System.Collections.Generic;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// The fighters of one wave, the terrain section they fight on and which of them is the boss
	/// (-1 for none).
	/// </summary>
	public class BattleWaveStaticModel
	{
		public int battleTerrainSection;
		public int bossIndex = -1;
		public List<BattleEnemyStaticModel> enemies = new List<BattleEnemyStaticModel>();
	}
}
