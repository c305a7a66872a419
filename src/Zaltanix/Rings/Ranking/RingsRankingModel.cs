using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaltanix.Rings.Ranking
{
	/// <summary>
	/// The ranking by elo of the players with an arena defense, best first, and the local player's
	/// place in it (0 for the first; -1 while the player has no defense).
	/// </summary>
	public class RingsRankingModel
	{
		public int position;
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<RingsRankingUserModel> ranking = new List<RingsRankingUserModel>();
	}
}
