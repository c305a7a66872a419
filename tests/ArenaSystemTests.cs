/*
 * Each test registers a player through TestPlayer.Register and resolves the ArenaSystem, the
 * player's own model (id "localplayer") and the UserController from the container it returns.
 * Arena calls run asynchronously, so every step starts a call and then pumps Engine.RunUntil with
 * a 3-second limit, checking a status, a callback flag or a resource count. xUnit builds a new
 * instance of the class for each Fact, so each test starts from its own registration. Rivals can
 * still include defenses that other tests' players set.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using zaltanix;
using zaltanix.corebase.user;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.RingsCharacter;
using Zenject;

/// <summary>
/// ArenaSystem for a new player of the server stand-in (characters VALKYRIA_N and GOLEM_W at level 40, 5 arena tickets, elo 1000),
/// against the built-in rivals of its arena data (a battle costs a ticket; a win gives 20 elo, a loss takes 10).
/// </summary>
public class ArenaSystemTests
{
	private readonly ArenaSystem _arena;
	private readonly RingsGameDynamicModel _dynamic;
	private readonly UserController _user;

	public ArenaSystemTests()
	{
		// The "localplayer" id picks the player's own model; rival models built by PrepareBattle
		// are other instances of the same type.
		DiContainer scene = TestPlayer.Register("TestWebEngine", "ARENA TEST DEVICE");
		_arena = scene.Resolve<ArenaSystem>();
		_dynamic = scene.Resolve<RingsGameDynamicModel>("localplayer");
		_user = scene.Resolve<UserController>();
	}

	private void SetDefense(params string[] characters)
	{
		_arena.SetDefense(new List<string>(characters));
		// The status must switch synchronously, so the caller can then read either SET_DEFENSE_OK
		// or SET_DEFENSE_ERROR once it has moved on.
		Assert.Equal(ArenaSystem.ArenaSystemStatus.CALLING_SET_DEFENSE, _arena.Status);
		Assert.True(Engine.RunUntil(() => _arena.Status != ArenaSystem.ArenaSystemStatus.CALLING_SET_DEFENSE, 3f));
	}

	[Fact]
	public void TheDefenseIsTheCharactersSentAndPlacesThePlayerInTheRanking()
	{
		Assert.False(_arena.IsDefenseReady());
		// A position of -1 means the player is not in the ranking before a defense is set.
		Assert.Equal(-1, _dynamic.global_ranking.position);

		// A character the player does not own fails the call and leaves the defense unset.
		SetDefense("NOT_OWNED");
		Assert.Equal(ArenaSystem.ArenaSystemStatus.SET_DEFENSE_ERROR, _arena.Status);
		Assert.False(_arena.IsDefenseReady());

		SetDefense("GOLEM_W", "VALKYRIA_N");
		Assert.Equal(ArenaSystem.ArenaSystemStatus.SET_DEFENSE_OK, _arena.Status);
		Assert.True(_arena.IsDefenseReady());
		// The defense keeps the order the characters were sent in, not their ownership order.
		Assert.Equal(new[] { "GOLEM_W", "VALKYRIA_N" }, _arena.GetDefense().Select(c => c.staticId));
		Assert.Equal(3, _arena.GetDefense()[0].rarity);
		Assert.Equal(40, _arena.GetDefense()[0].level);
		int position = _dynamic.global_ranking.position;
		Assert.True(position >= 0);
		Assert.Equal(_user.GetNick(), _dynamic.global_ranking.ranking[position].arena_defense.nick);
	}

	/// <summary>
	/// Ticket spending is checked between StartBattle and EndBattle: StartBattle must take exactly
	/// one ticket. EndBattle gets an empty config and no pre-battle info, so only the rival id and
	/// the result feed it.
	/// </summary>
	private void Fight(ArenaRival rival, ConfigGameplay.BATTLE_RESULT result)
	{
		int tickets = _user.GetResourceAmount("arena_tickets");
		bool prepared = false, ended = false;
		_arena.PrepareBattle(rival.id, (id, model) => prepared = true);
		Assert.True(Engine.RunUntil(() => prepared, 3f));
		_arena.StartBattle();
		Assert.True(Engine.RunUntil(() => _user.GetResourceAmount("arena_tickets") == tickets - 1, 3f));
		_arena.EndBattle(new BattleConfig(), new Dictionary<string, DynamicCharacterPreBattleInfo>(), rival.id, result, (r, chars, loot) => ended = true);
		Assert.True(Engine.RunUntil(() => ended, 3f));
	}

	[Fact]
	public void AWinAndALossMoveTheEloAndTheRankingAndAWonRivalCannotBeFoughtAgain()
	{
		SetDefense("GOLEM_W");
		// Null means the callback has not run yet; any error code, success included, ends the
		// wait.
		int? error = null;
		_arena.RefreshRivals(e => error = e);
		Assert.True(Engine.RunUntil(() => error != null, 3f));
		// Needs at least two rivals, which the refresh gives (3 or 4).
		ArenaRival first = _dynamic.arena.rivals[0], second = _dynamic.arena.rivals[1];

		Fight(first, ConfigGameplay.BATTLE_RESULT.VICTORY);
		// 1000 plus 20 for the win.
		Assert.Equal(1020, _user.GetElo());
		Assert.True(_dynamic.arena.rivals.Single(rival => rival.id == first.id).defeated);
		Assert.Equal(1020, _dynamic.global_ranking.ranking[_dynamic.global_ranking.position].arena_defense.elo);

		Fight(second, ConfigGameplay.BATTLE_RESULT.DEFEAT);
		// 1020 minus 10 for the loss, and a loss leaves the rival fightable.
		Assert.Equal(1010, _user.GetElo());
		Assert.False(_dynamic.arena.rivals.Single(rival => rival.id == second.id).defeated);
		Assert.Equal(1010, _dynamic.global_ranking.ranking[_dynamic.global_ranking.position].arena_defense.elo);

		// The first rival is already beaten, so this start must charge nothing: 5 − 2 fights = 3
		// tickets, still 3 after half a second.
		_arena.PrepareBattle(first.id, (id, model) => { });
		_arena.StartBattle();
		Engine.RunFor(0.5f);
		Assert.Equal(3, _user.GetResourceAmount("arena_tickets"));
	}

	[Fact]
	public void RivalsAreRefreshedAndARivalsDefenseIsPrepared()
	{
		int? error = null;
		_arena.RefreshRivals(e => error = e);
		Assert.True(Engine.RunUntil(() => error != null, 3f));
		Assert.Equal(ErrorCodes.None, error);
		Assert.InRange(_dynamic.arena.rivals.Count, 3, 4);
		Assert.Equal(60, _dynamic.arena.RefreshTime);

		// The rivals are drawn from the built-in ones and the defenses that other tests' players set.
		ArenaRival rival = _dynamic.arena.rivals.First();
		RingsGameDynamicModel rivalModel = null;
		_arena.PrepareBattle(rival.id, (id, model) => rivalModel = model);
		Assert.True(Engine.RunUntil(() => rivalModel != null, 3f));
		Assert.NotSame(_dynamic, rivalModel);
		// Under ids of the rival's own, which no character of the player's shares.
		Assert.Equal(rival.characters.Select(c => rival.id + "_" + c.dynamicId).OrderBy(id => id), rivalModel.Characters.OrderBy(id => id));
		ArenaRivalCharacter first = rival.characters[0];
		// Rival characters are keyed as rival id, underscore, dynamic id, e.g. rival "R" with
		// character "C" gives "R_C".
		RingsCharacterModel character = rivalModel.characterWarehouse.Find(rival.id + "_" + first.dynamicId);
		Assert.Equal(first.staticId, character.TemplateId);
		Assert.Equal(first.level, character.GetLevel());
	}
}
