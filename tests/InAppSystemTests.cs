/*
 * Tests the store and in-game purchases as a fresh registered test player. The constructor
 * registers that player, then resolves the user, the static game data and the native store from
 * the project container. Buy starts an IInAppSystem purchase and pumps the engine until its
 * callback fires, failing after 3 seconds.
 */
using Host;
using UnityEngine;
using Xunit;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.inapp;
using Zenject;

/// <summary>
/// The store purchases as the project context binds them, for a new player of the server stand-in (gems 100, gold 1000).
/// </summary>
public class InAppSystemTests
{
	private static DiContainer Project { get { return ProjectContext.Instance.Container; } }

	private readonly UserController _user;
	private readonly IGameStaticModel _gameData;
	private readonly INativeInAppSystem _store;

	public InAppSystemTests()
	{
		TestPlayer.Register("TestWebEngine", "IN-APP TEST DEVICE");
		_user = Project.Resolve<UserController>();
		_gameData = Project.Resolve<IGameStaticModel>();
		_store = Project.Resolve<INativeInAppSystem>();
	}

	private PURCHASE_RESULT Buy(InAppStaticModel inApp)
	{
		// Nullable so that "no callback yet" differs from any real result.
		PURCHASE_RESULT? result = null;
		Project.Resolve<IInAppSystem>().Purchase(inApp, "TEST", r => result = r);
		Assert.True(Engine.RunUntil(() => result != null, 3f));
		return result.Value;
	}

	[Fact]
	public void TheStoreSellsTheStaticInAppsAndLeavesEveryPurchaseUnpaid()
	{
		Assert.True(_store.areNativeInAppsLoaded);
		Assert.Contains("gems_small", _store.settings.currentSkus);
		Assert.Equal(199f, _store.nativeInApps["gems_small"].priceValue);

		// An ordinary account's purchase ends in ERROR, and gems stay at 100, so nothing is
		// granted.
		Assert.Equal(PURCHASE_RESULT.ERROR, Buy(_gameData.GetInApp("gems_small")));
		Assert.Equal(PURCHASE_RESULT.ERROR, Project.Resolve<IInAppSystem>().lastPurchaseResult);
		Assert.Equal(100, _user.GetResourceAmount("gems"));
	}

	[Fact]
	public void ATestAccountsPurchaseIsGrantedByTheServer()
	{
		((NativeInAppSystem)_store).isTestAccount = true;

		// The starter pack adds 300 gems (100 to 400) and 5000 gold (1000 to 6000).
		Assert.Equal(PURCHASE_RESULT.SUCCESS, Buy(_gameData.GetInApp("starter_pack")));
		Assert.Equal(400, _user.GetResourceAmount("gems"));
		Assert.Equal(6000, _user.GetResourceAmount("gold"));
	}

	[Fact]
	public void AnInGameOfferExchangesResourcesOrFailsWhenShort()
	{
		var inGames = Project.Resolve<IInGameSystem>();
		PURCHASE_RESULT? result = null;
		// gold_pack trades 10 gems for 1000 gold: gems 100 to 90, gold 1000 to 2000.
		inGames.Purchase(_gameData.GetInGame("gold_pack"), r => result = r);
		Assert.True(Engine.RunUntil(() => result != null, 3f));
		Assert.Equal(PURCHASE_RESULT.SUCCESS, result);
		Assert.Equal(90, _user.GetResourceAmount("gems"));
		Assert.Equal(2000, _user.GetResourceAmount("gold"));

		// The offer asks 1000 gems while only 90 remain, so it must fail.
		var expensive = new InGameStaticModel { id = "x", code = "missing", resource = "gems", amount = 1000, result_resource = "gold", amount_result = 1 };
		// Reset so RunUntil waits for this purchase's callback, not the earlier one.
		result = null;
		inGames.Purchase(expensive, r => result = r);
		Assert.True(Engine.RunUntil(() => result != null, 3f));
		Assert.Equal(PURCHASE_RESULT.ERROR, result);
		// A failed offer takes no gems.
		Assert.Equal(90, _user.GetResourceAmount("gems"));
	}
}
