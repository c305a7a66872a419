using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// A player's arena defense as others see it: who the player is, and the team that defends;
	/// defeated once the local player has beaten it since the last refresh.
	/// </summary>
	public class ArenaRival
	{
		public string id;
		public string nick;
		public string avatar;
		public int elo;
		public int level;
		public bool defeated;
		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public List<ArenaRivalCharacter> characters = new List<ArenaRivalCharacter>();
	}
}
