// Stand-in for the game's server: one player's stored state.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>A player held in memory: the "player" object, its dynamic data and its purchases.</summary>
	public class Player
	{
		public Player(JObject data, JObject dynamicData)
		{
			Data = data;
			DynamicData = dynamicData;
		}

		/// <summary>The "player" object sent to the client (id_user, nick, elo, resources, ...).</summary>
		public JObject Data { get; }

		/// <summary>The whole "dynamicData" object sent to the client.</summary>
		public JObject DynamicData { get; }

		/// <summary>Transaction ids of the in-app purchases given to this player.</summary>
		public HashSet<string> Tids { get; } = new HashSet<string>();

		/// <summary>The rival of the arena battle started and not yet ended, if any.</summary>
		public string ArenaBattle { get; set; }

		/// <summary>The level started and not yet ended, if any.</summary>
		public string Level { get; set; }

		/// <summary>The ids of the characters taken into that level.</summary>
		public string[] LevelCharacters { get; set; }

		public string Language { get; set; }

		public string Token { get; set; }

		public string IdUser
		{
			get { return (string)Data["id_user"]; }
		}

		public string Nick
		{
			get { return (string)Data["nick"]; }
			set { Data["nick"] = value; }
		}

		/// <summary>The player's resources, name to amount.</summary>
		public JObject Resources
		{
			get { return Section(Data, "resources"); }
		}

		/// <summary>Returns how much of a resource the player holds (0 when none).</summary>
		public int GetResource(string name)
		{
			return (int?)Resources[name] ?? 0;
		}

		/// <summary>Adds (or with a negative amount, takes) some of a resource.</summary>
		public void AddResource(string name, int amount)
		{
			Resources[name] = GetResource(name) + amount;
		}

		/// <summary>Returns a dictionary of the dynamic data (characters, items, ...), made if missing.</summary>
		public JObject Dynamic(string name)
		{
			return Section(DynamicData, name);
		}

		private static JObject Section(JObject parent, string name)
		{
			if (parent[name] is not JObject section)
			{
				section = new JObject();
				parent[name] = section;
			}
			return section;
		}
	}
}
