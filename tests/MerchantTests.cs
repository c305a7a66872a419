/*
 * Tests a merchant's buy, update and refresh calls for a freshly registered test player. Each call
 * is made with CallFactory, given its fields, and sent through Send, which waits for the success
 * or failure callback. The test follows MERCHANT_MARKET's purchased items and the player's
 * resources across these calls.
 */
using Host;
using UnityEngine;
using Xunit;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Base.Merchant;
using Zaltanix.Rings.Calls.Merchant;
using Zenject;

/// <summary>
/// The merchants as the shop reads them, for a new player of the server stand-in (gold 1000, energy 50), at MERCHANT_MARKET
/// (ENERGY: 20 energy for 100 gold; refresh for 5 gems).
/// </summary>
public class MerchantTests
{
	/// <summary>
	/// The field initializer runs for every test instance, so each test registers its own player.
	/// </summary>
	private readonly DiContainer _scene = TestPlayer.Register("TestWebEngine", "MERCHANT TEST DEVICE");

	/// <summary>
	/// Returns true on the success callback and false on failure; if neither comes within 3
	/// seconds, the assert fails.
	/// </summary>
	private bool Send(CallBase call)
	{
		bool? ok = null;
		call.Call(c => ok = true, c => ok = false);
		Assert.True(Engine.RunUntil(() => ok != null, 3f));
		return ok.Value;
	}

	[Fact]
	public void TheShopsMerchantKeepsItsPurchasesUntilRefreshed()
	{
		var dynamicModel = _scene.Resolve<RingsGameDynamicModel>("localplayer");
		var user = _scene.Resolve<UserController>();
		var factory = _scene.Resolve<CallFactory>();
		Assert.Contains("MERCHANT_MARKET", ((RingsGameStaticModel)_scene.Resolve<zaltanix.corebase.IGameStaticModel>()).MerchantsIds);
		MerchantShopModel market = dynamicModel.merchantWarehouse.Find("MERCHANT_MARKET");
		Assert.Equal(new[] { "ENERGY", "IRON", "GEMS" }, market.staticModel.item_ids);
		Assert.DoesNotContain("ENERGY", market.dynamicModel.purchased_items);

		var buy = factory.Create<CallRingsMerchantBuy>();
		buy.MerchantId = "MERCHANT_MARKET";
		buy.ItemId = "ENERGY";
		Assert.True(Send(buy));
		// The warehouse keeps the same model object, updated in place.
		Assert.Same(market, dynamicModel.merchantWarehouse.Find("MERCHANT_MARKET"));
		Assert.Contains("ENERGY", market.dynamicModel.purchased_items);
		Assert.Equal(900, user.GetResourceAmount("gold"));
		// Buying ENERGY turns gold 1000 into 900 and energy 50 into 70.
		Assert.Equal(70, user.GetResourceAmount("energy"));

		buy = factory.Create<CallRingsMerchantBuy>();
		buy.MerchantId = "MERCHANT_MARKET";
		buy.ItemId = "ENERGY";
		// An item already bought cannot be bought again before a refresh.
		Assert.False(Send(buy));
		Assert.True(Send(factory.Create<CallRingsMerchantUpdate>()));
		// The update call leaves the purchased list as it was.
		Assert.Contains("ENERGY", market.dynamicModel.purchased_items);

		var refresh = factory.Create<CallRingsMerchantRefresh>();
		refresh.MerchantId = "MERCHANT_MARKET";
		Assert.True(Send(refresh));
		Assert.DoesNotContain("ENERGY", market.dynamicModel.purchased_items);
		// Refreshing clears the purchases and costs 5 gems, 100 to 95.
		Assert.Equal(95, user.GetResourceAmount("gems"));
	}
}
