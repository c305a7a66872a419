/*
 * Drives CharacterSystem's evolution and summoning for a freshly registered test player. Results
 * are checked in three places: the player's dynamic model, the user's resources and a count of
 * warehouse refresh events. Every change goes through Finish, which turns a callback-based call
 * into a blocking one by stepping the engine until the callback reports, so the asserts after it
 * see the finished change.
 */
using Host;
using UnityEngine;
using Xunit;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Messaging;
using Zaltanix.Rings.Characters;
using Zaltanix.Rings.RingsCharacter;
using Zenject;
using static zaltanix.ErrorCodes;

/// <summary>
/// CharacterSystem for a new player of the server stand-in: VALKYRIA_N at level 0, GOLEM_W at its max_level 40 (two
/// evolutions, for 500 and 1000 gold and 15 and 30 fragments), gold 1000, and in FRAGMENTS 20 of GOLEM_W's fragments and
/// 15 of SLIME_F's (10 summon it).
/// </summary>
public class CharacterSystemTests
{
	private readonly CharacterSystem _characters;
	private readonly IGameDynamicModel _dynamic;
	private readonly UserController _user;
	/// <summary>
	/// Counts EventRefreshWarehouses messages from the bus subscription in the constructor; the
	/// summon test expects exactly one after an accepted summon and none after a refused one.
	/// </summary>
	private int _refreshes;

	public CharacterSystemTests()
	{
		DiContainer scene = TestPlayer.Register("TestWebEngine", "CHARACTER TEST DEVICE");
		_characters = scene.Resolve<CharacterSystem>();
		_dynamic = scene.Resolve<IGameDynamicModel>("localplayer");
		_user = scene.Resolve<UserController>();
		scene.Resolve<IMessageBus>().Subscribe<EventRefreshWarehouses>(e => _refreshes++);
	}

	private int Fragments(string itemId)
	{
		return _dynamic.GetItem(itemId).quantity;
	}

	/// <summary>
	/// Gives change a callback that records its bool, then steps the engine for up to 3 seconds
	/// until it has been called; the test fails if it never is, so taken.Value below is never read
	/// while null.
	/// </summary>
	private bool Finish(System.Action<System.Action<bool>> change)
	{
		bool? taken = null;
		change(ok => taken = ok);
		Assert.True(Engine.RunUntil(() => taken != null, 3f));
		return taken.Value;
	}

	[Fact]
	public void ACharacterAtItsMaxLevelEvolvesForItsResourceAndFragments()
	{
		Assert.Equal(CharacterInvalidInstanceId, _characters.CanEvolveCharacter("NOT_OWNED"));
		Assert.Equal(CharacterMaxLevelNeeded, _characters.CanEvolveCharacter("VALKYRIA_N"));
		Assert.Equal(CharacterNone, _characters.CanEvolveCharacter("GOLEM_W"));

		// Evolving GOLEM_W costs gold 1000 - 500 = 500 and fragments 20 - 15 = 5, and resets its
		// level to 0, so the next evolution again needs the maximum level.
		Assert.True(Finish(done => _characters.Evolve("GOLEM_W", done)));

		var golem = (RingsCharacterDynamicModel)_dynamic.GetCharacter("GOLEM_W");
		Assert.Equal(1, golem.evolution);
		Assert.Equal(0, golem.level);
		Assert.Equal(500, _user.GetResourceAmount("gold"));
		Assert.Equal(5, Fragments("f1"));
		Assert.Equal(CharacterMaxLevelNeeded, _characters.CanEvolveCharacter("GOLEM_W"));
		// A refused evolve still calls back, with false, and leaves evolution, gold and fragments
		// unchanged.
		Assert.False(Finish(done => _characters.Evolve("GOLEM_W", done)));
		Assert.Equal(1, golem.evolution);
		Assert.Equal(500, _user.GetResourceAmount("gold"));
		Assert.Equal(5, Fragments("f1"));
	}

	[Fact]
	public void ACharacterIsSummonedOnceFromItsFragments()
	{
		// CanInvoke answers CharacterInvalidInstanceId for a template the player already owns, as
		// for VALKYRIA_N here and for SLIME_F once it has been summoned.
		Assert.Equal(CharacterInvalidDefinition, _characters.CanInvoke("NO_SUCH_TEMPLATE"));
		Assert.Equal(CharacterInvalidInstanceId, _characters.CanInvoke("VALKYRIA_N"));
		Assert.Equal(CharacterNone, _characters.CanInvoke("SLIME_F"));

		// Summoning takes 10 of SLIME_F's 15 fragments, leaving 5, and raises one warehouse
		// refresh.
		Assert.True(Finish(done => _characters.Invoke("SLIME_F", done)));

		Assert.Equal("SLIME_F", _dynamic.GetCharacter("SLIME_F").templateId);
		Assert.Equal(5, Fragments("f2"));
		Assert.Equal(1, _refreshes);
		Assert.Equal(CharacterInvalidInstanceId, _characters.CanInvoke("SLIME_F"));
		Assert.False(Finish(done => _characters.Invoke("SLIME_F", done)));
		Assert.Equal(5, Fragments("f2"));
		Assert.Equal(1, _refreshes);
	}
}
