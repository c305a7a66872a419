// Stand-in for the game's server: the calls it answers, worked out on the players it keeps in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>Runs one command against the static data and the in-memory players, and computes its reply.</summary>
	public class Commands
	{
		private readonly GameData _data;
		private readonly Dictionary<string, Player> _sessions = new Dictionary<string, Player>();
		private readonly Dictionary<string, Player> _players = new Dictionary<string, Player>();
		private readonly Random _random = new Random();
		private readonly object _lock = new object();
		private int _userCount;

		/// <summary>The player's inventory that holds each type of item.</summary>
		private static readonly Dictionary<string, string> _inventories = new Dictionary<string, string>
		{
			["MATERIAL"] = "CRAFTING", ["FRAGMENT"] = "FRAGMENTS", ["MEMORY"] = "MEMORIES", ["CONSUMABLE"] = "BASE", ["WEAPON"] = "EQUIPMENT"
		};

		public Commands(GameData data)
		{
			_data = data;
		}

		/// <summary>A failed reply: {"result":0,"errorCode":code}.</summary>
		public static JObject Error(int code)
		{
			return new JObject { ["result"] = 0, ["errorCode"] = code };
		}

		/// <summary>Runs a command (e.g. "User/Login") with its "data" parameters; the reply always has result and errorCode.</summary>
		public JObject Run(string command, JObject parameters)
		{
			lock (_lock)
			{
				try
				{
					var reply = new JObject { ["result"] = 1, ["errorCode"] = 0 };
					reply.Merge(Dispatch(command, parameters));
					return reply;
				}
				catch (CommandException e)
				{
					return Error(e.Code);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: " + command + " failed: " + e.Message);
					return Error(1);
				}
			}
		}

		private JObject Dispatch(string command, JObject p)
		{
			switch (command)
			{
				case "Test/Echo":
					return new JObject { ["voice"] = Param(p, "voice") };
				case "User/Register":
					return Register(p);
				case "User/Login":
					return Login(p);
			}
			Func<Player, JObject, JObject> call = command switch
			{
				"User/UpdateNick" => UpdateNick,
				"User/UpdateToken" => UpdateToken,
				"InApp/Buy" => InAppBuy,
				"InApp/TestTid" => TestTid,
				"InGame/Buy" => InGameBuy,
				"User/FillWarehouse" => FillWarehouse,
				"User/ConvertResource" => ConvertResource,
				"Progress/Set" => ProgressSet,
				"User/AllCharacters" => AllCharacters,
				"Spin/Launch" => SpinLaunch,
				"BuildingService/Create" => (player, p) => BuildingCreate(player, p, false),
				"BuildingService/CreateInstantly" => (player, p) => BuildingCreate(player, p, true),
				"BuildingService/LevelUp" => (player, p) => BuildingLevelUp(player, p, false),
				"BuildingService/LevelUpInstantly" => (player, p) => BuildingLevelUp(player, p, true),
				"BuildingService/CancelLevelUp" => BuildingCancelLevelUp,
				"BuildingService/FinishLevelUp" => (player, p) => BuildingFinishLevelUp(player, p, false),
				"BuildingService/FinishLevelUpInstantly" => (player, p) => BuildingFinishLevelUp(player, p, true),
				"BuildingService/Collect" => BuildingCollect,
				"BuildingService/Boost" => BuildingBoost,
				"Rings/BuildingService/Create" => RingsBuildingCreate,
				"Rings/BuildingService/Move" => RingsBuildingMove,
				"Item/Craft" => ItemCraft,
				"ItemService/ImproveItem" => ItemImprove,
				"Merchant/Buy" => MerchantBuy,
				"Merchant/Refresh" => MerchantRefresh,
				"Merchant/Update" => MerchantUpdate,
				"CharacterService/EvolveCharacter" => CharacterEvolve,
				"SkillService/ImproveSkill" => SkillImprove,
				"CharacterService/InvokeCharacter" => CharacterInvoke,
				"Arena/SetDefense" => ArenaSetDefense,
				"Arena/RefreshRivals" => ArenaRefreshRivals,
				"Arena/PrepareBattle" => ArenaPrepareBattle,
				"Arena/StartBattle" => ArenaStartBattle,
				"Arena/EndBattle" => ArenaEndBattle,
				"User/StartLevel" => StartLevel,
				"User/EndLevel" => EndLevel,
				_ => null
			};
			if (call == null)
			{
				throw new CommandException(4);
			}
			if (!_sessions.TryGetValue(Param(p, "session") ?? string.Empty, out var player))
			{
				throw new CommandException(5);
			}
			return call(player, p);
		}

		/// <summary>A new player from the seed; a seeded building with no lastProductionTime starts producing now.</summary>
		private JObject Register(JObject p)
		{
			var data = new JObject { ["id_user"] = "u" + ++_userCount, ["nick"] = NewNick() };
			data.Merge(_data.NewPlayerData());
			var player = new Player(data, _data.NewDynamicData());
			foreach (var building in (player.DynamicData["buildings"] as JObject ?? new JObject()).Properties().Select(b => b.Value).OfType<JObject>())
			{
				if (building["lastProductionTime"] == null)
				{
					building["lastProductionTime"] = Now();
				}
			}
			_players[player.IdUser] = player;
			foreach (var merchant in _data.Section("merchants").Properties())
			{
				RefreshShop(player, merchant.Name);
			}
			return Sync(player, p);
		}

		private JObject Login(JObject p)
		{
			if (!_players.TryGetValue(Param(p, "id_user") ?? string.Empty, out var player))
			{
				throw new CommandException(10);
			}
			return Sync(player, p);
		}

		/// <summary>The reply of Register and Login: a new session, the player (its arena defense null when none), its dynamic data with the ranking as of now, and the static sections whose crc the client lacks.</summary>
		private JObject Sync(Player player, JObject p)
		{
			var session = Guid.NewGuid().ToString();
			_sessions[session] = player;
			var clientCrcs = ClientCrcs(p["crcs"]);
			var gameData = new JObject { ["crcList"] = JObject.FromObject(_data.Crcs) };
			foreach (var crc in _data.Crcs)
			{
				if ((string)clientCrcs[crc.Key] != crc.Value)
				{
					gameData[crc.Key] = _data.Static[crc.Key].DeepClone();
				}
			}
			var dynamicData = (JObject)player.DynamicData.DeepClone();
			dynamicData["global_ranking"] = Ranking(player);
			var data = (JObject)player.Data.DeepClone();
			data["arena_defense"] ??= JValue.CreateNull();
			return new JObject
			{
				["session"] = session,
				["server_time"] = Now(),
				["player"] = data,
				["dynamicData"] = dynamicData,
				["gameData"] = gameData
			};
		}

		/// <summary>Gives the player a new nick (fails with 901 for its own nick, 900 for one another player or an arena rival holds).</summary>
		private JObject UpdateNick(Player player, JObject p)
		{
			var nick = Required(p, "nick");
			if (nick == player.Nick)
			{
				throw new CommandException(901);
			}
			if (_players.Values.Any(other => other.Nick == nick) || (_data.Arena["rivals"] as JArray ?? new JArray()).Any(rival => (string)rival["nick"] == nick))
			{
				throw new CommandException(900);
			}
			player.Nick = nick;
			return new JObject { ["player"] = new JObject { ["nick"] = nick } };
		}

		private JObject UpdateToken(Player player, JObject p)
		{
			player.Language = Param(p, "language");
			player.Token = Param(p, "token");
			return new JObject();
		}

		private JObject InAppBuy(Player player, JObject p)
		{
			if (Param(p, "test") != "1")
			{
				throw new CommandException(20);
			}
			var inApp = _data.FindByCode("inApps", Param(p, "inApp")) ?? throw new CommandException(21);
			for (var i = 1; i <= 3; i++)
			{
				var resource = (string)inApp["resource" + i];
				if (!string.IsNullOrEmpty(resource) && resource != "-")
				{
					player.AddResource(resource, (int?)inApp["amount" + i] ?? 0);
				}
			}
			var tid = Guid.NewGuid().ToString();
			player.Tids.Add(tid);
			return new JObject { ["tid"] = tid, ["player"] = ResourcesOf(player) };
		}

		private JObject TestTid(Player player, JObject p)
		{
			return new JObject { ["v"] = player.Tids.Contains(Param(p, "tid") ?? string.Empty) };
		}

		private JObject InGameBuy(Player player, JObject p)
		{
			var inGame = _data.FindByCode("inGames", Param(p, "inGame")) ?? throw new CommandException(30);
			Pay(player, (string)inGame["resource"], (int?)inGame["amount"] ?? 0, 31);
			player.AddResource((string)inGame["result_resource"], (int?)inGame["amount_result"] ?? 0);
			return new JObject { ["player"] = ResourcesOf(player) };
		}

		private JObject FillWarehouse(Player player, JObject p)
		{
			var resource = Required(p, "resource");
			var info = _data.Section("resources")[resource] as JObject ?? throw new CommandException(42);
			if (!double.TryParse(Param(p, "percentage"), NumberStyles.Float, CultureInfo.InvariantCulture, out var percentage))
			{
				throw new CommandException(2);
			}
			var missing = (int)Math.Floor(Capacity(player, resource, info) * percentage) - player.GetResource(resource);
			if (missing <= 0)
			{
				throw new CommandException(40);
			}
			PayPremium(player, info, missing);
			player.AddResource(resource, missing);
			return new JObject { ["player"] = ResourcesOf(player) };
		}

		private JObject ConvertResource(Player player, JObject p)
		{
			var resource = Required(p, "resource");
			var info = _data.Section("resources")[resource] as JObject ?? throw new CommandException(42);
			var amount = IntParam(p, "amount");
			if (amount <= 0)
			{
				throw new CommandException(2);
			}
			PayPremium(player, info, amount);
			player.AddResource(resource, amount);
			return new JObject { ["player"] = ResourcesOf(player) };
		}

		private JObject ProgressSet(Player player, JObject p)
		{
			var chapter = Required(p, "chapter");
			var progress = player.Dynamic("progress");
			var entry = progress[chapter] as JObject ?? new JObject();
			entry["id"] = chapter;
			entry["templateId"] = chapter;
			entry["currentLevel"] = IntParam(p, "currentLevel");
			progress[chapter] = entry;
			var changed = new JObject { [chapter] = entry.DeepClone() };
			return new JObject { ["dynamicData"] = new JObject { ["progress"] = changed } };
		}

		private JObject AllCharacters(Player player, JObject p)
		{
			var characters = player.Dynamic("characters");
			var owned = characters.Properties().Select(c => (string)c.Value["templateId"]).ToHashSet();
			foreach (var template in _data.Section("characters").Properties())
			{
				if (!owned.Contains(template.Name))
				{
					AddCharacter(player, template.Name);
				}
			}
			return new JObject { ["dynamicData"] = new JObject { ["characters"] = characters.DeepClone() } };
		}

		private JObject SpinLaunch(Player player, JObject p)
		{
			var spin = _data.Section("spins")[Param(p, "spin") ?? string.Empty] as JObject ?? throw new CommandException(500);
			if ((bool?)spin["active"] != true)
			{
				throw new CommandException(501);
			}
			var now = DateTimeOffset.FromUnixTimeSeconds(Now()).UtcDateTime;
			if (now < Date(spin["start_date"], DateTime.MinValue) || now >= Date(spin["end_date"], DateTime.MaxValue))
			{
				throw new CommandException(502);
			}
			Pay(player, (string)spin["resource"], (int?)spin["amount"] ?? 0, 503);
			var changed = new SortedSet<string>();
			var prizes = GivePrizes(player, spin["prizes"], changed);
			return new JObject { ["prizes"] = prizes, ["player"] = ResourcesOf(player), ["dynamicData"] = Changed(player, changed) };
		}

		/// <summary>Gives the player each prize of a list ({type, json, value, highlight}); returns them as the client reads prizes, with what each made.</summary>
		private JArray GivePrizes(Player player, JToken list, ISet<string> changed)
		{
			var prizes = new JArray();
			foreach (var prize in (list as JArray ?? new JArray()).OfType<JObject>())
			{
				var type = (string)prize["type"];
				var id = (string)prize["json"];
				var value = (int?)prize["value"] ?? 0;
				var items = new JArray();
				var characters = new JArray();
				var created = Grant(player, type, id, value, changed);
				if (type == "ITEMS")
				{
					items.Add(created);
				}
				else if (type == "CHARACTERS")
				{
					characters.Add(created);
				}
				prizes.Add(new JObject
				{
					["type"] = type,
					["json"] = id,
					["value"] = value,
					["highlight"] = (bool?)prize["highlight"] ?? false,
					["items_created"] = items,
					["characters_created"] = characters
				});
			}
			return prizes;
		}

		/// <summary>Gives the player a prize or a bought item: an amount of a resource, items on their stack in the inventory of their type, or a character; returns the id of what it made, if anything; the dynamic sections it changed are added to the set.</summary>
		private string Grant(Player player, string type, string id, int value, ISet<string> changed)
		{
			switch (type)
			{
				case "RESOURCES":
					player.AddResource(id, value);
					return null;
				case "ITEMS":
					changed.Add("items");
					changed.Add("inventories");
					return AddToInventory(player, _inventories[(string)_data.Section("items")[id]["type"]], id, value);
				case "CHARACTERS":
					changed.Add("characters");
					return AddCharacter(player, id);
				case "FRAGMENTS":
					changed.Add("items");
					changed.Add("inventories");
					return AddFragments(player, id, value);
			}
			return null;
		}

		/// <summary>The named sections of the player's dynamic data, as a reply's "dynamicData".</summary>
		private static JObject Changed(Player player, IEnumerable<string> names)
		{
			var dynamicData = new JObject();
			foreach (var name in names)
			{
				dynamicData[name] = player.Dynamic(name).DeepClone();
			}
			return dynamicData;
		}

		/// <summary>Buys item item_id of a merchant for its price, once between refreshes, and gives it (fails with 600 for no such merchant or item, 601 when bought already, 602 when the price is short).</summary>
		private JObject MerchantBuy(Player player, JObject p)
		{
			var merchantId = Required(p, "merchant_id");
			var merchant = _data.Section("merchants")[merchantId] as JObject ?? throw new CommandException(600);
			var index = ((JArray)merchant["item_ids"]).Select(id => (string)id).ToList().IndexOf(Required(p, "item_id"));
			if (index < 0)
			{
				throw new CommandException(600);
			}
			var shop = player.Dynamic("merchant_shops")[merchantId] as JObject ?? RefreshShop(player, merchantId);
			var purchased = (JArray)shop["purchased_items"];
			var itemId = (string)merchant["item_ids"][index];
			if (purchased.Any(id => (string)id == itemId))
			{
				throw new CommandException(601);
			}
			Pay(player, (string)merchant["resource"][index], (int)merchant["price"][index], 602);
			var changed = new SortedSet<string> { "merchant_shops" };
			Grant(player, (string)merchant["item_type"][index], (string)merchant["item_data"][index], (int)merchant["amount"][index], changed);
			purchased.Add(itemId);
			return new JObject { ["player"] = ResourcesOf(player), ["dynamicData"] = Changed(player, changed) };
		}

		/// <summary>Clears a merchant's purchases now for its refresh_price of resource_refresh (fails with 600 for no such merchant, 602 when short).</summary>
		private JObject MerchantRefresh(Player player, JObject p)
		{
			var merchantId = Required(p, "merchant_id");
			var merchant = _data.Section("merchants")[merchantId] as JObject ?? throw new CommandException(600);
			Pay(player, (string)merchant["resource_refresh"], (int?)merchant["refresh_price"] ?? 0, 602);
			RefreshShop(player, merchantId);
			return new JObject { ["player"] = ResourcesOf(player), ["dynamicData"] = Changed(player, new[] { "merchant_shops" }) };
		}

		/// <summary>Clears the purchases of each merchant whose minutes_to_refresh have passed since its last refresh.</summary>
		private JObject MerchantUpdate(Player player, JObject p)
		{
			foreach (var merchant in _data.Section("merchants").Properties())
			{
				var shop = player.Dynamic("merchant_shops")[merchant.Name] as JObject;
				if (shop == null || (long)shop["last_refresh"] + 60L * ((int?)merchant.Value["minutes_to_refresh"] ?? 0) <= Now())
				{
					RefreshShop(player, merchant.Name);
				}
			}
			return new JObject { ["dynamicData"] = Changed(player, new[] { "merchant_shops" }) };
		}

		/// <summary>Evolves a character at its max_level with evolutions left, for that evolution's resource and fragments: its rarity rises by one and it starts again at level 0 (fails with 301, 303, 302, 304, 305 or 100 as the client's checks do).</summary>
		private JObject CharacterEvolve(Player player, JObject p)
		{
			var character = player.Dynamic("characters")[Required(p, "id")] as JObject ?? throw new CommandException(301);
			var template = _data.Section("characters")[(string)character["templateId"] ?? string.Empty] as JObject ?? throw new CommandException(303);
			var step = (int?)character["evolution"] ?? 0;
			if (step >= ((template["EvolutionAmount"] as JArray)?.Count ?? 0))
			{
				throw new CommandException(302);
			}
			if (((int?)character["level"] ?? 0) < ((int?)template["max_level"] ?? 0))
			{
				throw new CommandException(304);
			}
			var fragments = Fragments(player, template, (int)template["EvolutionQuantity"][step]);
			Pay(player, (string)template["EvolutionResources"][step], (int)template["EvolutionAmount"][step], 305);
			fragments["quantity"] = (int)fragments["quantity"] - (int)template["EvolutionQuantity"][step];
			character["evolution"] = step + 1;
			character["level"] = 0;
			character["xp"] = 0;
			character["percent_xp"] = 0;
			return CharacterReply(player, character, fragments);
		}

		/// <summary>Gives the player the character of a template, under the template's id, for its FragmentsToInvoke fragments (fails with 303 for no template, 301 when the player has it, 100 when short).</summary>
		private JObject CharacterInvoke(Player player, JObject p)
		{
			var id = Required(p, "id");
			var template = _data.Section("characters")[id] as JObject ?? throw new CommandException(303);
			if (player.Dynamic("characters")[id] != null)
			{
				throw new CommandException(301);
			}
			var fragments = Fragments(player, template, (int?)template["FragmentsToInvoke"] ?? 0);
			fragments["quantity"] = (int)fragments["quantity"] - ((int?)template["FragmentsToInvoke"] ?? 0);
			var character = new JObject { ["id"] = id, ["templateId"] = id, ["level"] = 0, ["xp"] = 0, ["percent_xp"] = 0, ["evolution"] = 0, ["inventories"] = new JArray() };
			player.Dynamic("characters")[id] = character;
			return CharacterReply(player, character, fragments);
		}

		/// <summary>Raises a character's skill at level L one level for the cost of its tier level_up_tiers[L], taken from the MEMORIES inventory ("ELEMENT" in an item id is the character's element); the skill's tier becomes level_up_tiers[L + 1] (fails with 400 when the skill cannot rise, 301 for no such character, 402 for an item not held, 401 when short).</summary>
		private JObject SkillImprove(Player player, JObject p)
		{
			var skillId = Required(p, "skill_id");
			var tiers = _data.Section("skills")[skillId]?["level_up_tiers"] as JArray;
			if (tiers == null || tiers.Count == 0)
			{
				throw new CommandException(400);
			}
			var character = player.Dynamic("characters")[Required(p, "character_id")] as JObject ?? throw new CommandException(301);
			var skill = (character["skills"] as JArray)?.OfType<JObject>().FirstOrDefault(entry => (string)entry["id"] == skillId) ?? throw new CommandException(400);
			var level = (int?)skill["level"] ?? 0;
			var cost = level < tiers.Count ? _data.Section("skill_costs")[(string)tiers[level]] as JObject : null;
			if (cost == null)
			{
				throw new CommandException(400);
			}
			var element = (string)_data.Section("characters")[(string)character["templateId"] ?? string.Empty]?["Element"];
			var resources = cost["resources"].Select(resource => ((string)resource).Replace("ELEMENT", element)).ToList();
			var amounts = cost["amount"].Select(amount => (int)amount).ToList();
			var items = resources.Select(resource => InventoryStack(player, "MEMORIES", resource)).ToList();
			Take(items, amounts, 402, 401);
			var changed = new JObject();
			foreach (var item in items)
			{
				changed[(string)item["id"]] = item.DeepClone();
			}
			skill["level"] = level + 1;
			skill["tier"] = tiers[Math.Min(level + 1, tiers.Count - 1)];
			return new JObject
			{
				["dynamicData"] = new JObject
				{
					["characters"] = new JObject { [(string)character["id"]] = character.DeepClone() },
					["items"] = changed
				}
			};
		}

		/// <summary>The stack of items of a template in one of the player's inventories; null when it holds none.</summary>
		private static JObject InventoryStack(Player player, string inventoryId, string templateId)
		{
			var slots = player.Dynamic("inventories")[inventoryId]?["slots"] as JArray ?? new JArray();
			return slots.Select(slot => player.Dynamic("items")[(string)slot["itemId"] ?? string.Empty] as JObject).FirstOrDefault(item => (string)item?["templateId"] == templateId);
		}

		/// <summary>The stack of a character's fragments in the FRAGMENTS inventory (its first EvolutionItems entry, or else "fragment_" and its id), or fails with 100 when it holds fewer than needed.</summary>
		private static JObject Fragments(Player player, JObject template, int needed)
		{
			var stack = InventoryStack(player, "FRAGMENTS", FragmentItem(template));
			if (stack == null || ((int?)stack["quantity"] ?? 0) < needed)
			{
				throw new CommandException(100);
			}
			return stack;
		}

		private static JObject CharacterReply(Player player, JObject character, JObject fragments)
		{
			return new JObject
			{
				["player"] = ResourcesOf(player),
				["dynamicData"] = new JObject
				{
					["characters"] = new JObject { [(string)character["id"]] = character.DeepClone() },
					["items"] = new JObject { [(string)fragments["id"]] = fragments.DeepClone() }
				}
			};
		}

		/// <summary>Starts a level with the characters taken in (comma-joined ids): a zone level costs its energy; a level of no zone (the battle editor's) costs nothing.</summary>
		private JObject StartLevel(Player player, JObject p)
		{
			var levelId = Required(p, "level");
			var level = _data.Section("zoneLevels")[levelId] as JObject;
			Pay(player, "energy", (int?)level?["cost"] ?? 0, 801);
			player.Level = levelId;
			player.LevelCharacters = (Param(p, "characters") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
			return new JObject { ["player"] = ResourcesOf(player) };
		}

		/// <summary>
		/// Ends the level started. The enemies killed ("id,level" pairs) give, by the leveling entry of their level, their
		/// enemy_xp to each character taken in, which levels up by the table, and their enemy_gold as the loot's first prize;
		/// a zone level whose every wave's enemies were all killed also gives its reward characters and items, and counts as cleared.
		/// </summary>
		private JObject EndLevel(Player player, JObject p)
		{
			var levelId = Required(p, "level");
			if (player.Level != levelId)
			{
				throw new CommandException(802);
			}
			player.Level = null;
			var level = _data.Section("zoneLevels")[levelId] as JObject;
			var killed = (Param(p, "killed") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
			var leveling = _data.Section("leveling");
			var xp = 0;
			var gold = 0;
			for (var i = 1; i < killed.Length; i += 2)
			{
				xp += (int?)leveling[killed[i]]?["enemy_xp"] ?? 0;
				gold += (int?)leveling[killed[i]]?["enemy_gold"] ?? 0;
			}
			var changed = new SortedSet<string>();
			var rewards = new JArray();
			if (gold > 0)
			{
				rewards.Add(new JObject { ["type"] = "RESOURCES", ["json"] = "gold", ["value"] = gold });
			}
			var enemies = Enumerable.Range(1, 5).Sum(wave => (level?["wave" + wave + "_characters"] as JArray)?.Count ?? 0);
			if (level != null && killed.Length / 2 >= enemies)
			{
				foreach (var id in level["reward_characters"] as JArray ?? new JArray())
				{
					rewards.Add(new JObject { ["type"] = "CHARACTERS", ["json"] = id, ["value"] = 1 });
				}
				foreach (var id in level["reward_items"] as JArray ?? new JArray())
				{
					rewards.Add(new JObject { ["type"] = "ITEMS", ["json"] = id, ["value"] = 1 });
				}
				Clear(player, level, changed);
			}
			var loot = GivePrizes(player, rewards, changed);
			foreach (var id in player.LevelCharacters ?? new string[0])
			{
				if (player.Dynamic("characters")[id] is JObject character)
				{
					GainXp(character, xp);
					changed.Add("characters");
				}
			}
			return new JObject { ["loot"] = loot, ["player"] = ResourcesOf(player), ["dynamicData"] = DynamicReply(player, changed) };
		}

		/// <summary>
		/// A zone level won when it was the next of its zone and difficulty to clear: the progress "zone_DIFFICULT" moves
		/// past it, its currentLevel counting the levels cleared in the data's order.
		/// </summary>
		private void Clear(Player player, JObject level, ISet<string> changed)
		{
			var id = (string)level["zone"] + "_" + (string)level["difficult"];
			var index = _data.Section("zoneLevels").Properties().Select(l => l.Value)
				.Where(l => (string)l["zone"] == (string)level["zone"] && (string)l["difficult"] == (string)level["difficult"]).ToList().IndexOf(level);
			var progress = player.Dynamic("progress");
			if (((int?)progress[id]?["currentLevel"] ?? 0) == index)
			{
				progress[id] = new JObject { ["id"] = id, ["templateId"] = id, ["currentLevel"] = index + 1 };
				changed.Add("progress");
			}
		}

		/// <summary>Adds experience to a character, which rises a level each time it holds the xp of its level's leveling entry, up to its template's max_level; percent_xp is its share of the next.</summary>
		private void GainXp(JObject character, int xp)
		{
			var maxLevel = (int?)_data.Section("characters")[(string)character["templateId"] ?? string.Empty]?["max_level"] ?? 0;
			var level = (int?)character["level"] ?? 0;
			var total = ((int?)character["xp"] ?? 0) + xp;
			var needed = (int?)_data.Section("leveling")[level.ToString(CultureInfo.InvariantCulture)]?["xp"] ?? 0;
			while (needed > 0 && level < maxLevel && total >= needed)
			{
				total -= needed;
				level++;
				needed = (int?)_data.Section("leveling")[level.ToString(CultureInfo.InvariantCulture)]?["xp"] ?? 0;
			}
			character["level"] = level;
			character["xp"] = total;
			character["percent_xp"] = needed > 0 ? Math.Min(1f, (float)total / needed) : 0f;
		}

		/// <summary>Makes the player's characters of the given ids (comma-joined) the arena defense (fails with 700 for one the player lacks).</summary>
		private JObject ArenaSetDefense(Player player, JObject p)
		{
			var characters = new JArray();
			foreach (var id in Required(p, "characters").Split(','))
			{
				var character = player.Dynamic("characters")[id] as JObject ?? throw new CommandException(700);
				var template = _data.Section("characters")[(string)character["templateId"] ?? string.Empty] as JObject ?? throw new CommandException(700);
				var rarity = ((int?)template["rarity"] ?? 0) + ((int?)character["evolution"] ?? 0);
				characters.Add(new JObject { ["staticId"] = template["id"], ["dynamicId"] = id, ["level"] = (int?)character["level"] ?? 0, ["rarity"] = rarity });
			}
			player.Data["arena_defense"] = new JObject
			{
				["id"] = player.IdUser,
				["nick"] = player.Nick,
				["avatar"] = player.Data["avatar_character"],
				["elo"] = player.Data["elo"],
				["level"] = (int?)player.DynamicData["main_player"]?["level"] ?? 0,
				["defeated"] = false,
				["characters"] = characters
			};
			return new JObject { ["player"] = new JObject { ["arena_defense"] = player.Data["arena_defense"].DeepClone() }, ["dynamicData"] = DynamicReply(player, new[] { "global_ranking" }) };
		}

		/// <summary>Draws new rivals, up to rivals_count, from the built-in ones and the other players' defenses.</summary>
		private JObject ArenaRefreshRivals(Player player, JObject p)
		{
			var rivals = Defenses().Where(rival => (string)rival["id"] != player.IdUser).OrderBy(rival => _random.Next()).Take((int?)_data.Arena["rivals_count"] ?? 0);
			player.DynamicData["arena"] = new JObject
			{
				["rivals"] = new JArray(rivals),
				["last_refresh_time"] = Now(),
				["RefreshTime"] = _data.Arena["refresh_minutes"]
			};
			return new JObject { ["dynamicData"] = DynamicReply(player, new[] { "arena" }) };
		}

		/// <summary>A rival's defending characters, as the characters of a game model of its own, under ids of the rival's own.</summary>
		private JObject ArenaPrepareBattle(Player player, JObject p)
		{
			var characters = new JObject();
			var rival = FindRival(player, p);
			foreach (var character in ((JArray)rival["characters"]).OfType<JObject>())
			{
				var id = (string)rival["id"] + "_" + (string)character["dynamicId"];
				characters[id] = new JObject { ["id"] = id, ["templateId"] = character["staticId"], ["level"] = character["level"] };
			}
			return new JObject { ["rival"] = new JObject { ["characters"] = characters } };
		}

		/// <summary>Starts the battle against a rival not yet defeated, for ticket_price of ticket_resource (fails with 701 for no such rival, 702 when short).</summary>
		private JObject ArenaStartBattle(Player player, JObject p)
		{
			var rival = FindRival(player, p);
			if ((bool?)rival["defeated"] == true)
			{
				throw new CommandException(701);
			}
			Pay(player, (string)_data.Arena["ticket_resource"], (int?)_data.Arena["ticket_price"] ?? 0, 702);
			player.ArenaBattle = (string)rival["id"];
			return new JObject { ["player"] = ResourcesOf(player) };
		}

		/// <summary>Ends the battle started against the rival (fails with 703 for none): the elo changes as the win or lose rules say, a won rival is defeated, and their prizes are given.</summary>
		private JObject ArenaEndBattle(Player player, JObject p)
		{
			var rivalId = Required(p, "rival");
			if (player.ArenaBattle != rivalId)
			{
				throw new CommandException(703);
			}
			player.ArenaBattle = null;
			var won = Param(p, "win") == "1";
			var rules = (JObject)_data.Arena[won ? "win" : "lose"];
			var elo = Math.Max(0, ((int?)player.Data["elo"] ?? 0) + ((int?)rules["elo"] ?? 0));
			player.Data["elo"] = elo;
			if (player.Data["arena_defense"] is JObject defense)
			{
				defense["elo"] = elo;
			}
			if (won)
			{
				FindRival(player, p)["defeated"] = true;
			}
			var changed = new SortedSet<string> { "arena", "global_ranking" };
			var loot = GivePrizes(player, rules["prizes"], changed);
			var playerReply = ResourcesOf(player);
			playerReply["elo"] = elo;
			playerReply["arena_defense"] = player.Data["arena_defense"]?.DeepClone();
			return new JObject { ["loot"] = loot, ["player"] = playerReply, ["dynamicData"] = DynamicReply(player, changed) };
		}

		/// <summary>A rival of the player's arena by the "rival" parameter (fails with 701 for none).</summary>
		private static JObject FindRival(Player player, JObject p)
		{
			var rivalId = Required(p, "rival");
			return (player.DynamicData["arena"]?["rivals"] as JArray)?.OfType<JObject>().FirstOrDefault(rival => (string)rival["id"] == rivalId) ?? throw new CommandException(701);
		}

		/// <summary>Every arena defense: the built-in rivals' and the players'.</summary>
		private IEnumerable<JObject> Defenses()
		{
			var builtIn = ((JArray)_data.Arena["rivals"]).OfType<JObject>();
			var players = _players.Values.Select(other => other.Data["arena_defense"] as JObject).Where(defense => defense != null);
			return builtIn.Concat(players).Select(defense => (JObject)defense.DeepClone());
		}

		/// <summary>The ranking of the defenses by elo, best first, with the player's place in it (from 0; -1 for none).</summary>
		private JObject Ranking(Player player)
		{
			var ranking = Defenses().OrderByDescending(defense => (int?)defense["elo"] ?? 0).ToList();
			var position = ranking.FindIndex(defense => (string)defense["id"] == player.IdUser);
			return new JObject { ["position"] = position, ["ranking"] = new JArray(ranking.Select(defense => new JObject { ["arena_defense"] = defense })) };
		}

		/// <summary>The named sections of the player's dynamic data as a reply's "dynamicData", with the ranking as of now for "global_ranking".</summary>
		private JObject DynamicReply(Player player, IEnumerable<string> names)
		{
			var reply = Changed(player, names.Where(name => name != "global_ranking"));
			if (names.Contains("global_ranking"))
			{
				reply["global_ranking"] = Ranking(player);
			}
			return reply;
		}

		/// <summary>Starts a merchant's shop afresh, refreshed now; its purchases are kept as one comma-joined text and sent split at the commas, so none reads as one empty entry.</summary>
		private static JObject RefreshShop(Player player, string merchantId)
		{
			var shop = new JObject { ["purchased_items"] = new JArray(string.Empty.Split(',')), ["last_refresh"] = Now() };
			player.Dynamic("merchant_shops")[merchantId] = shop;
			return shop;
		}

		/// <summary>Makes a building of a template under the client's id: at level -1 while its level 0 is built, or at level 0 at once for the premium price of that build time too.</summary>
		private JObject BuildingCreate(Player player, JObject p, bool instantly)
		{
			var id = Required(p, "id");
			var templateId = Required(p, "templateId");
			var template = _data.Section("buildings")[templateId] as JObject ?? throw new CommandException(202);
			if (player.Dynamic("buildings")[id] != null)
			{
				throw new CommandException(203);
			}
			PayBuild(player, template, 0, instantly);
			var now = Now();
			var building = new JObject
			{
				["id"] = id,
				["templateId"] = templateId,
				["level"] = instantly ? 0 : -1,
				["lastProductionTime"] = instantly ? now : 0,
				["buildStartTime"] = instantly ? 0 : now,
				["boostStartTime"] = 0
			};
			player.Dynamic("buildings")[id] = building;
			return BuildingReply(player, building);
		}

		/// <summary>Makes a building as BuildingService/Create does, standing on the city's spot of the position given.</summary>
		private JObject RingsBuildingCreate(Player player, JObject p)
		{
			BuildingCreate(player, p, false);
			return RingsBuildingMove(player, p);
		}

		/// <summary>Moves a building to the city's spot of the position given.</summary>
		private JObject RingsBuildingMove(Player player, JObject p)
		{
			var building = FindBuilding(player, p);
			building["position"] = IntParam(p, "position");
			return BuildingReply(player, building);
		}

		/// <summary>Pays the next level and starts building it, or, instantly, also pays the premium price of its build time and reaches it.</summary>
		private JObject BuildingLevelUp(Player player, JObject p, bool instantly)
		{
			var building = FindBuilding(player, p);
			var template = TemplateOf(building);
			if (Field(building, "buildStartTime") > 0)
			{
				throw new CommandException(206);
			}
			var level = Field(building, "level") + 1;
			if (level >= ((template["build_cost_1"] as JArray)?.Count ?? 0))
			{
				throw new CommandException(205);
			}
			PayBuild(player, template, level, instantly);
			if (instantly)
			{
				building["level"] = level;
			}
			else
			{
				building["buildStartTime"] = Now();
			}
			return BuildingReply(player, building);
		}

		/// <summary>Stops the running build and gives its cost back; a building still being created is removed.</summary>
		private JObject BuildingCancelLevelUp(Player player, JObject p)
		{
			var building = FindBuilding(player, p);
			var template = TemplateOf(building);
			if (Field(building, "buildStartTime") <= 0)
			{
				throw new CommandException(207);
			}
			var level = Field(building, "level") + 1;
			player.AddResource((string)template["build_resource_1"][level], (int)template["build_cost_1"][level]);
			building["buildStartTime"] = 0;
			if (level == 0)
			{
				player.Dynamic("buildings").Remove((string)building["id"]);
				return new JObject { ["player"] = ResourcesOf(player) };
			}
			return BuildingReply(player, building);
		}

		/// <summary>Ends a running build whose time is up, or, instantly, any running build for the premium price of the time it has left.</summary>
		private JObject BuildingFinishLevelUp(Player player, JObject p, bool instantly)
		{
			var building = FindBuilding(player, p);
			var template = TemplateOf(building);
			var start = Field(building, "buildStartTime");
			if (start <= 0)
			{
				throw new CommandException(207);
			}
			var now = Now();
			var level = Field(building, "level") + 1;
			var remaining = Math.Max(0, start + ByLevel(template["build_time"], level) - now);
			if (!instantly && remaining > 0)
			{
				throw new CommandException(208);
			}
			if (instantly)
			{
				Pay(player, _data.PremiumResource(), BuildTimePrice(template, level, remaining), 210);
			}
			building["buildStartTime"] = 0;
			building["level"] = level;
			if (level == 0)
			{
				building["lastProductionTime"] = now;
			}
			return BuildingReply(player, building);
		}

		/// <summary>Adds what the building produced since the last collect: resource_production an hour at its level, twice that during its boost, up to the resource's storage; a boost that has run out ends.</summary>
		private JObject BuildingCollect(Player player, JObject p)
		{
			var building = FindBuilding(player, p);
			var template = TemplateOf(building);
			var level = Field(building, "level");
			var rate = level >= 0 ? ByLevel(template["resource_production"], level) : 0;
			var resource = (string)(template["resource_produced"] as JArray)?.ElementAtOrDefault(level);
			var amount = 0;
			if (rate > 0 && resource != null)
			{
				var now = Now();
				var last = Field(building, "lastProductionTime");
				var boostStart = Field(building, "boostStartTime");
				var seconds = Math.Max(0, now - last);
				var boostEnded = false;
				if (boostStart > 0)
				{
					var boostEnd = boostStart + ((int?)template["boost_time"] ?? 0);
					seconds += Math.Max(0, Math.Min(now, boostEnd) - Math.Max(last, boostStart));
					boostEnded = boostEnd <= now;
				}
				var produced = (long)rate * seconds / 3600;
				var info = _data.Section("resources")[resource] as JObject ?? new JObject();
				amount = (int)Math.Max(0, Math.Min(produced, Capacity(player, resource, info) - player.GetResource(resource)));
				if (produced > 0)
				{
					building["lastProductionTime"] = now;
				}
				if (boostEnded)
				{
					building["boostStartTime"] = 0;
				}
				player.AddResource(resource, amount);
			}
			var reply = BuildingReply(player, building);
			reply["productionValue"] = amount;
			return reply;
		}

		/// <summary>Doubles the building's production for its boost_time, for the premium price of the production that adds.</summary>
		private JObject BuildingBoost(Player player, JObject p)
		{
			var building = FindBuilding(player, p);
			var template = TemplateOf(building);
			var level = Field(building, "level");
			var rate = level >= 0 ? ByLevel(template["resource_production"], level) : 0;
			var resource = (string)(template["resource_produced"] as JArray)?.ElementAtOrDefault(level);
			var boostTime = (int?)template["boost_time"] ?? 0;
			if (rate <= 0 || resource == null || boostTime <= 0)
			{
				throw new CommandException(211);
			}
			if (Field(building, "boostStartTime") > 0)
			{
				throw new CommandException(212);
			}
			Pay(player, _data.PremiumResource(), PremiumPrice(_data.Section("resources")[resource] as JObject, (int)((long)rate * boostTime / 3600)), 210);
			building["boostStartTime"] = Now();
			return BuildingReply(player, building);
		}

		/// <summary>Crafts one item in an inventory from the materials of its recipe there, as a new item of the given id or on the stack of its kind.</summary>
		private JObject ItemCraft(Player player, JObject p)
		{
			var template = _data.Section("items")[Required(p, "item")] as JObject ?? throw new CommandException(60);
			var inventory = player.Dynamic("inventories")[Required(p, "craft_inventory")] as JObject ?? throw new CommandException(61);
			var held = ((JArray)inventory["slots"]).Select(slot => player.Dynamic("items")[(string)slot["itemId"]] as JObject).Where(item => item != null).ToList();
			UseRecipe(template, held);
			var stack = held.FirstOrDefault(item => (string)item["templateId"] == (string)template["id"]);
			if (stack != null)
			{
				stack["quantity"] = (int)stack["quantity"] + 1;
			}
			else
			{
				var id = Required(p, "dynamic_id");
				player.Dynamic("items")[id] = new JObject { ["id"] = id, ["templateId"] = template["id"], ["quantity"] = 1, ["level"] = 0 };
				AddSlot((JArray)inventory["slots"], id);
			}
			return new JObject { ["dynamicData"] = Changed(player, new[] { "items" }) };
		}

		/// <summary>Raises an item one level for the materials of its recipe, taken from any of the player's items.</summary>
		private JObject ItemImprove(Player player, JObject p)
		{
			var item = player.Dynamic("items")[Required(p, "Id")] as JObject ?? throw new CommandException(62);
			var template = _data.Section("items")[(string)item["templateId"]] as JObject ?? throw new CommandException(60);
			UseRecipe(template, player.Dynamic("items").Properties().Select(entry => (JObject)entry.Value).ToList());
			item["level"] = ((int?)item["level"] ?? 0) + 1;
			return new JObject { ["dynamicData"] = Changed(player, new[] { "items" }) };
		}

		/// <summary>Puts the item in the inventory's next free position.</summary>
		private static void AddSlot(JArray slots, string itemId)
		{
			slots.Add(new JObject { ["position"] = slots.Select(slot => (int)slot["position"]).DefaultIfEmpty(-1).Max() + 1, ["itemId"] = itemId });
		}

		/// <summary>Takes a recipe's materials from the items given, or fails with 63 when one is short or the item is a raw material.</summary>
		private static void UseRecipe(JObject template, List<JObject> items)
		{
			var materials = template["CraftingMaterials"]?.ToObject<string[]>() ?? new string[0];
			var amounts = template["CraftingAmount"]?.ToObject<int[]>() ?? new int[0];
			Take(materials.Select(material => items.FirstOrDefault(item => (string)item["templateId"] == material)).ToList(), amounts, 63, 63);
		}

		/// <summary>Takes each amount from its stack once every stack holds it; fails with missingCode for a stack not held, shortCode for one too small.</summary>
		private static void Take(List<JObject> stacks, IList<int> amounts, int missingCode, int shortCode)
		{
			for (int i = 0; i < stacks.Count; i++)
			{
				if (stacks[i] == null)
				{
					throw new CommandException(missingCode);
				}
				if ((int)stacks[i]["quantity"] < amounts[i])
				{
					throw new CommandException(shortCode);
				}
			}
			for (int i = 0; i < stacks.Count; i++)
			{
				stacks[i]["quantity"] = (int)stacks[i]["quantity"] - amounts[i];
			}
		}

		private static JObject FindBuilding(Player player, JObject p)
		{
			return player.Dynamic("buildings")[Required(p, "id")] as JObject ?? throw new CommandException(201);
		}

		private JObject TemplateOf(JObject building)
		{
			return _data.Section("buildings")[(string)building["templateId"] ?? string.Empty] as JObject ?? throw new CommandException(202);
		}

		/// <summary>Takes the cost of building that level and, instantly, the premium price of its whole build time, or fails with 209 or 210 and takes nothing.</summary>
		private void PayBuild(Player player, JObject template, int level, bool instantly)
		{
			var resource = (string)template["build_resource_1"][level];
			var cost = (int)template["build_cost_1"][level];
			var premium = _data.PremiumResource();
			var price = instantly ? BuildTimePrice(template, level, ByLevel(template["build_time"], level)) : 0;
			if (player.GetResource(resource) < cost)
			{
				throw new CommandException(209);
			}
			if (price > 0 && player.GetResource(premium) < price + (resource == premium ? cost : 0))
			{
				throw new CommandException(210);
			}
			Pay(player, resource, cost, 209);
			Pay(player, premium, price, 210);
		}

		/// <summary>The premium price of some seconds of building a level: that share (rounded up) of its cost, priced as ConvertResource prices it.</summary>
		private int BuildTimePrice(JObject template, int level, int seconds)
		{
			var buildTime = ByLevel(template["build_time"], level);
			if (buildTime <= 0 || seconds <= 0)
			{
				return 0;
			}
			var amount = ((long)(int)template["build_cost_1"][level] * Math.Min(seconds, buildTime) + buildTime - 1) / buildTime;
			return PremiumPrice(_data.Section("resources")[(string)template["build_resource_1"][level]] as JObject, (int)amount);
		}

		private static JObject BuildingReply(Player player, JObject building)
		{
			var buildings = new JObject { [(string)building["id"]] = building.DeepClone() };
			return new JObject { ["player"] = ResourcesOf(player), ["dynamicData"] = new JObject { ["buildings"] = buildings } };
		}

		/// <summary>A number of a building, 0 when it has none.</summary>
		private static int Field(JObject building, string name)
		{
			return (int?)building[name] ?? 0;
		}

		/// <summary>The entry of a by-level array for that level, 0 past its end.</summary>
		private static int ByLevel(JToken byLevel, int level)
		{
			return byLevel is JArray array && level >= 0 && level < array.Count ? (int)array[level] : 0;
		}

		private static int Now()
		{
			return (int)Server.Clock();
		}

		/// <summary>The storage of a resource: the resource_storage, at their level, of the built buildings that produce it there, or else the resource's capacity.</summary>
		private int Capacity(Player player, string resource, JObject info)
		{
			var found = false;
			var capacity = 0;
			foreach (var property in player.Dynamic("buildings").Properties())
			{
				var building = property.Value as JObject;
				var template = _data.Section("buildings")[(string)building?["templateId"] ?? string.Empty] as JObject;
				var level = (int?)building?["level"] ?? 0;
				if (template == null || level < 0 || (string)AtLevel(template["resource_produced"], level) != resource)
				{
					continue;
				}
				found = true;
				capacity += (int?)AtLevel(template["resource_storage"], level) ?? 0;
			}
			return found ? capacity : (int?)info["capacity"] ?? 0;
		}

		/// <summary>The entry of a by-level array for that level, the last one past its end.</summary>
		private static JToken AtLevel(JToken byLevel, int level)
		{
			return byLevel is JArray array && array.Count > 0 ? array[Math.Clamp(level, 0, array.Count - 1)] : null;
		}

		/// <summary>Takes the premium price of some units of a resource (rounded up, at least 1), or fails with 41.</summary>
		private void PayPremium(Player player, JObject resourceInfo, int amount)
		{
			Pay(player, _data.PremiumResource(), PremiumPrice(resourceInfo, amount), 41);
		}

		/// <summary>The premium price of some units of a resource: amount times its premium_price, rounded up, at least 1; 0 for no amount.</summary>
		private static int PremiumPrice(JObject resourceInfo, int amount)
		{
			if (amount <= 0 || resourceInfo == null)
			{
				return 0;
			}
			var price = (decimal?)resourceInfo["premium_price"] ?? 0m;
			return (int)Math.Max(1m, Math.Ceiling(amount * price));
		}

		/// <summary>Takes an amount of a resource from the player, or fails with the given code when short.</summary>
		private static void Pay(Player player, string resource, int amount, int errorCode)
		{
			if (amount <= 0)
			{
				return;
			}
			if (string.IsNullOrEmpty(resource) || player.GetResource(resource) < amount)
			{
				throw new CommandException(errorCode);
			}
			player.AddResource(resource, -amount);
		}

		/// <summary>A new character of that template, under the template's id as the game keys characters; one the player has is kept as it is.</summary>
		private static string AddCharacter(Player player, string templateId)
		{
			if (player.Dynamic("characters")[templateId] == null)
			{
				player.Dynamic("characters")[templateId] = new JObject { ["id"] = templateId, ["templateId"] = templateId, ["level"] = 0, ["inventories"] = new JArray() };
			}
			return templateId;
		}

		/// <summary>The item a character's fragments are: its first EvolutionItems entry, or else "fragment_" and its id.</summary>
		private static string FragmentItem(JObject template)
		{
			return (string)(template["EvolutionItems"] as JArray)?.FirstOrDefault() ?? "fragment_" + (string)template["id"];
		}

		/// <summary>Adds fragments ("fragment_" and a character's id) to that character's stack in the FRAGMENTS inventory, made if need be; returns the stack's id.</summary>
		private string AddFragments(Player player, string fragments, int quantity)
		{
			var template = _data.Section("characters")[fragments.Replace("fragment_", string.Empty)] as JObject ?? throw new CommandException(303);
			return AddToInventory(player, "FRAGMENTS", FragmentItem(template), quantity);
		}

		/// <summary>Adds a quantity of items to their stack in the inventory, made with a slot there if need be; returns the stack's id.</summary>
		private static string AddToInventory(Player player, string inventoryId, string templateId, int quantity)
		{
			var stack = InventoryStack(player, inventoryId, templateId);
			if (stack == null)
			{
				stack = (JObject)player.Dynamic("items")[AddItem(player, templateId, 0)];
				AddSlot((JArray)player.Dynamic("inventories")[inventoryId]["slots"], (string)stack["id"]);
			}
			stack["quantity"] = (int)stack["quantity"] + quantity;
			return (string)stack["id"];
		}

		private static string AddItem(Player player, string templateId, int quantity)
		{
			var id = Guid.NewGuid().ToString("N");
			player.Dynamic("items")[id] = new JObject { ["id"] = id, ["templateId"] = templateId, ["quantity"] = quantity };
			return id;
		}

		private static JObject ResourcesOf(Player player)
		{
			return new JObject { ["resources"] = player.Resources.DeepClone() };
		}

		private string NewNick()
		{
			string nick;
			do
			{
				nick = _data.NickPrefix + _random.Next(1000, 1000000);
			}
			while (_players.Values.Any(other => other.Nick == nick));
			return nick;
		}

		/// <summary>The client's section crcs: a JSON object, or a string holding one; anything else counts as none.</summary>
		private static JObject ClientCrcs(JToken token)
		{
			if (token is JObject crcs)
			{
				return crcs;
			}
			try
			{
				return JObject.Parse((string)token ?? "{}");
			}
			catch (JsonException)
			{
				return new JObject();
			}
		}

		private static DateTime Date(JToken token, DateTime missing)
		{
			var text = (string)token;
			if (string.IsNullOrEmpty(text))
			{
				return missing;
			}
			var styles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
			return DateTime.TryParse(text, CultureInfo.InvariantCulture, styles, out var date) ? date : throw new CommandException(502);
		}

		private static string Param(JObject p, string name)
		{
			var token = p[name];
			return token is JValue ? (string)token : token?.ToString(Formatting.None);
		}

		private static string Required(JObject p, string name)
		{
			var value = Param(p, name);
			return string.IsNullOrEmpty(value) ? throw new CommandException(2) : value;
		}

		private static int IntParam(JObject p, string name)
		{
			return int.TryParse(Param(p, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : throw new CommandException(2);
		}
	}
}
