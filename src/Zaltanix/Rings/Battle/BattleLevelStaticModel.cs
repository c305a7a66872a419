using System.Collections.Generic;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// A battle level: the scene it is fought in, the extra fighters on the player's side, the
	/// enemy waves, and for the arena the rival and the rival's characters.
	/// </summary>
	public class BattleLevelStaticModel
	{
		public int sceneId;
		public BattleWaveStaticModel playerWave = new BattleWaveStaticModel();
		public List<BattleWaveStaticModel> battleWaves = new List<BattleWaveStaticModel>();
		public string rivalId;
		public List<RingsCharacterModel> arenaRivals = new List<RingsCharacterModel>();
	}
}
