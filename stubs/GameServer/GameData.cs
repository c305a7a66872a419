// Stand-in for the game's server: the static data and the new-player seed read from the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>static.json (one section per client field), player.json (the seed of a new player) and arena.json.</summary>
	public class GameData
	{
		private readonly JObject _seed;

		public GameData(string folder)
		{
			Static = Load(Path.Combine(folder, "static.json"));
			_seed = Load(Path.Combine(folder, "player.json"));
			Arena = Load(Path.Combine(folder, "arena.json"));
			foreach (var section in Static.Properties())
			{
				Crcs[section.Name] = Crc(section.Value.ToString(Formatting.None));
			}
		}

		/// <summary>The static data, section name to section object.</summary>
		public JObject Static { get; }

		/// <summary>The arena's rules and its built-in rivals (arena.json), which the client is not sent.</summary>
		public JObject Arena { get; }

		/// <summary>Each section's checksum: the first 8 hex digits of the SHA-256 of its JSON text.</summary>
		public Dictionary<string, string> Crcs { get; } = new Dictionary<string, string>();

		public string NickPrefix
		{
			get { return (string)_seed["nick_prefix"] ?? "guest"; }
		}

		/// <summary>What the geo-IP stand-in answers.</summary>
		public string Country
		{
			get { return (string)_seed["country"] ?? "ES"; }
		}

		/// <summary>A fresh deep copy of the seed's "player" object.</summary>
		public JObject NewPlayerData()
		{
			return (JObject)(_seed["player"]?.DeepClone() ?? new JObject());
		}

		/// <summary>A fresh deep copy of the seed's "dynamicData" object.</summary>
		public JObject NewDynamicData()
		{
			return (JObject)(_seed["dynamicData"]?.DeepClone() ?? new JObject());
		}

		/// <summary>Returns a section of the static data (empty when missing).</summary>
		public JObject Section(string name)
		{
			return Static[name] as JObject ?? new JObject();
		}

		/// <summary>Returns the entry of a section with that key, or else the one whose "code" is that code; null if none.</summary>
		public JObject FindByCode(string section, string code)
		{
			var entries = Section(section);
			if (code == null)
			{
				return null;
			}
			return entries[code] as JObject
				?? entries.Properties().Select(p => p.Value as JObject).FirstOrDefault(e => e != null && (string)e["code"] == code);
		}

		/// <summary>The id of the resources entry with "premium": true.</summary>
		public string PremiumResource()
		{
			return Section("resources").Properties().FirstOrDefault(p => (bool?)p.Value["premium"] == true)?.Name;
		}

		private static JObject Load(string path)
		{
			using (var reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
			{
				return JObject.Load(reader);
			}
		}

		private static string Crc(string text)
		{
			var hash = SHA256.HashData(Encoding.UTF8.GetBytes(text));
			return Convert.ToHexString(hash, 0, 4).ToLowerInvariant();
		}
	}
}
