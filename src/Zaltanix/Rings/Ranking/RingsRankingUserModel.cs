using Zaltanix.Rings.Calls.Arena;

namespace Zaltanix.Rings.Ranking
{
	/// <summary>
	/// A player in the ranking, shown by the arena defense that holds the place.
	/// </summary>
	public class RingsRankingUserModel
	{
		public ArenaRival arena_defense;
	}
}
