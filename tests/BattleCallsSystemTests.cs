/*
 * Drives BattleCallsSystem's start and end calls for one freshly registered player and checks what
 * the replies leave in energy, gold, loot and the hero's experience. The constructor resolves the
 * system, the user's resources and the local dynamic model from one registered scene. StartBattle
 * has to complete before EndBattle is sent. EndBattle's callback hands back both the prizes and
 * each hero's info from before the battle.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Calls.Battle;
using Zaltanix.Rings.RingsCharacter;
using Zenject;

/// <summary>
/// BattleCallsSystem for a new player of the server stand-in (50 energy, 1000 gold, VALKYRIA_N at level 0), on the zone
/// level CHAPTER1_EASY_1 (cost 5, one SLIME_W, rewards one IRON); by the leveling table, level 0 needs 15 xp and an
/// enemy of level 2 gives 20 xp and 20 gold.
/// </summary>
public class BattleCallsSystemTests
{
	private readonly BattleCallsSystem _battleCalls;
	private readonly UserController _user;
	private readonly RingsGameDynamicModel _dynamic;
	private readonly BattleConfig _config = new BattleConfig { levelName = "CHAPTER1_EASY_1", realCharacters = new List<string> { "VALKYRIA_N" } };

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from its own newly
	/// registered player.
	/// </summary>
	public BattleCallsSystemTests()
	{
		DiContainer scene = TestPlayer.Register("TestWebEngine", "BATTLE TEST DEVICE");
		_battleCalls = scene.Instantiate<BattleCallsSystem>();
		_user = scene.Resolve<UserController>();
		_dynamic = scene.Resolve<RingsGameDynamicModel>("localplayer");
	}

	/// <summary>
	/// Reports a victory with the given enemies killed and pumps the engine until the callback
	/// fires, failing after 3 seconds; the result is always VICTORY, so only the killed enemies
	/// decide the loot.
	/// </summary>
	private GachaPrizesModel[] EndBattle(Dictionary<string, DynamicCharacterPreBattleInfo> killed, out Dictionary<string, DynamicCharacterPreBattleInfo> prebattle)
	{
		bool ended = false;
		GachaPrizesModel[] loot = null;
		Dictionary<string, DynamicCharacterPreBattleInfo> info = null;
		_battleCalls.EndBattle(_config, killed, _config.levelName, ConfigGameplay.BATTLE_RESULT.VICTORY, (result, chars, prizes) =>
		{
			ended = true;
			info = chars;
			loot = prizes;
		});
		Assert.True(Engine.RunUntil(() => ended, 3f));
		prebattle = info;
		return loot;
	}

	[Fact]
	public void StartingALevelPaysItsEnergyAndKillingItsEnemiesGivesGoldItsRewardsAndExperience()
	{
		bool started = false;
		_battleCalls.StartBattle(_config, () => started = true);
		Assert.True(Engine.RunUntil(() => started, 3f));
		// 50 energy less the level's cost of 5 leaves 45.
		Assert.Equal(45, _user.GetResourceAmount("energy"));
		RingsCharacterModel valkyrie = _dynamic.characterWarehouse.Find("VALKYRIA_N");

		var killed = new Dictionary<string, DynamicCharacterPreBattleInfo> { ["slime"] = new DynamicCharacterPreBattleInfo("SLIME_W", 2) };
		Dictionary<string, DynamicCharacterPreBattleInfo> prebattle;
		GachaPrizesModel[] loot = EndBattle(killed, out prebattle);

		// The prizes come back in this order: gold first, then IRON.
		Assert.Equal(new[] { "gold", "IRON" }, loot.Select(prize => prize.json).ToArray());
		// 1000 gold plus the slime's 20 gives 1020.
		Assert.Equal(1020, _user.GetResourceAmount("gold"));
		// The pre-battle info keeps the hero's level from before the rewards were applied.
		Assert.Equal(0, prebattle["VALKYRIA_N"].level);
		// The 20 xp pass level 0's 15, so the hero reaches level 1 with 20 - 15 = 5 xp left, which
		// the bar shows as 5/16.
		Assert.Equal(1, valkyrie.GetLevel());
		Assert.Equal(5, valkyrie.Data.xp);
		Assert.Equal(5f / 16, valkyrie.percent_xp, 3);
	}

	[Fact]
	public void ALevelLeftWithEnemiesAliveGivesNoLoot()
	{
		bool started = false;
		_battleCalls.StartBattle(_config, () => started = true);
		Assert.True(Engine.RunUntil(() => started, 3f));

		Dictionary<string, DynamicCharacterPreBattleInfo> prebattle;
		// With no enemy killed the reply gives no prizes, even though the result sent is a
		// victory.
		Assert.Empty(EndBattle(new Dictionary<string, DynamicCharacterPreBattleInfo>(), out prebattle));
	}
}
