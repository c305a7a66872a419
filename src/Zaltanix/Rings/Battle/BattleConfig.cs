using System.Collections.Generic;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// Everything a battle is set up with: the local player, the enemy waves, the terrain and the
	/// level it is reported under.
	/// </summary>
	public class BattleConfig
	{
		public string battleTerrain;
		public List<BattleWave> battleWaves = new List<BattleWave>();
		public BattlePlayer localPlayer;
		/// <summary>
		/// Divides the battle's waits, so 2 plays twice as fast.
		/// </summary>
		public float battleSpeed = 1;
		public BattleType battleType;
		public string rivaId;
		public string levelName;
		public string chapterName;
		public bool automaticBattle;
		/// <summary>
		/// Ids of the player's own characters, the ones whose progress the server keeps.
		/// </summary>
		public List<string> realCharacters = new List<string>();
	}
}
