using System.Collections.Generic;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// The level chosen for the next battle and the player's characters sent to it; the menus fill
	/// it in and the battle scene reads it.
	/// </summary>
	public class BattleLevelConfig
	{
		public string levelAreaId;
		public int levelGroup;
		public int level;
		public string chapterId = string.Empty;
		public List<string> playerCharacterIds = new List<string>();
	}
}
