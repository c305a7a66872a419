using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// The player's arena: the rivals to fight, when they were last refreshed (Unix seconds), and
	/// the minutes until they may be refreshed again.
	/// </summary>
	public class ArenaDynamicModel
	{
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<ArenaRival> rivals = new List<ArenaRival>();
		public long last_refresh_time;
		public int RefreshTime;
	}
}
