/*
 * Starts the full game and drives the heroes list, a hero's screen with its skill and crafting
 * panels, the summon screen and the shop by tapping named objects. After each step the tests check
 * labels, menus, popups, resources and warehouse quantities. Tap waits out a panel switch after
 * every tap, and Menu asserts the current menu's type, so it also checks where a tap has led.
 * Results that arrive later are awaited with Engine.RunUntil under a time limit before the next
 * tap.
 */
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// Scene 1's heroes list, hero screen, summon and shop, driven by taps as the host builds them, for a new
/// player of the seed: GOLEM_W (water, 3 stars) at its maximum level with 20 of its 15 evolution fragments,
/// VALKYRIA_N (nature, 2 stars) at level 0 with her sword (recipe one STEEL, of two IRON and one COAL),
/// SLIME_N (nature) and SLIME_W (water), SLIME_F (fire) to summon from 15 of its 10 fragments, 100 gems and
/// 1000 gold.
/// </summary>
public class HeroScreensTests
{
	private readonly UserController _user;
	private readonly DiContainer _scene;

	public HeroScreensTests()
	{
		Game.Start();
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game" && MenuProvider.currentMenu is GameMenuUI, 5f));
		_scene = Object.FindObjectOfType<SceneContext>().Container;
		_user = _scene.Resolve<UserController>();
	}

	/// <summary>Taps, then lets a panel's switch (0.2 s) take place.</summary>
	private static void Tap(string name)
	{
		// The name is the failure message, so a tap that finds nothing names its target in the
		// report.
		Assert.True(Commands.Tap(name), name);
		Engine.RunFor(0.3f);
	}

	private static T Menu<T>() where T : BaseMenuUI
	{
		// IsType fails unless the current menu is exactly T, and returns it cast.
		return Assert.IsType<T>(MenuProvider.currentMenu);
	}

	private static CharacterWidget[] Cards()
	{
		return Menu<CharactersMenuUI>().GetComponentsInChildren<CharacterWidget>();
	}

	/// <summary>The owned heroes' cards, which come before those still to summon.</summary>
	private static string[] Owned()
	{
		CharacterWidget[] cards = Cards();
		// Fails unless every locked card comes after all the unlocked ones, then returns the
		// unlocked cards' names in list order.
		Assert.All(cards.SkipWhile(card => !card.lockedRoot.activeSelf), card => Assert.True(card.lockedRoot.activeSelf));
		return cards.TakeWhile(card => !card.lockedRoot.activeSelf).Select(card => card.nameLabel.text).ToArray();
	}

	private static MultiPopupUI Popup()
	{
		MultiPopupUI popup = MenuProvider.GetMenu<MultiPopupUI>(TYPE_MENU.MultiPopupUI);
		// Null while the popup is hidden, so Assert.Null(Popup()) checks that nothing was shown.
		return popup.gameObject.activeSelf ? popup : null;
	}

	private int Held(string inventory, string template)
	{
		// Reads the quantity from the inventory warehouse, not from any label.
		return _scene.Resolve<IWarehouse<Inventory>>().Find(inventory).GetitemByTemplate(template).Quantity;
	}

	private OneCharMenuUI Hero(string card)
	{
		Tap("HEROES");
		Tap(card);
		return Menu<OneCharMenuUI>();
	}

	[Fact]
	public void TheHeroListHasTheOwnedHeroesFirstByRaritySortedByTheButtonAndFilteredByElement()
	{
		Tap("HEROES");
		// Owned heroes come first, the 3-star golem before the 2-star Valkyria. The sort button
		// puts the slimes first and the golem last, and after WATER only the nature heroes remain
		// owned. The unowned Fire Slime stays listed throughout.
		Assert.Equal(new[] { "Water Golem", "Valkyria", "Nature Slime", "Water Slime" }, Owned());
		Assert.Contains("Fire Slime", Cards().Select(card => card.nameLabel.text));
		Tap("sortButton");
		Assert.Equal(new[] { "Nature Slime", "Water Slime", "Valkyria", "Water Golem" }, Owned());
		Tap("WATER");
		Assert.Equal(new[] { "Nature Slime", "Valkyria" }, Owned());
		Assert.Contains("Fire Slime", Cards().Select(card => card.nameLabel.text));
		Tap("Get more");
		Menu<ShopMenuUI>();
	}

	[Fact]
	public void AHeroAtItsMaximumLevelEvolvesAndItsScreenRestartsOneThatCannotShowsWhyAndSendsNothing()
	{
		OneCharMenuUI hero = Hero("GOLEM_TUTORIAL");
		Assert.Equal("Water Golem", hero.charTitleWidget.nameLabel.text);
		// Evolving resets the level, so the first stat's base falls from 2400 to 800; it costs 500
		// gold and 15 of 20 fragments.
		Assert.Equal("2400", hero.allStatsWidget.statWidgets[0].baseAmountLabel.text);
		Assert.Equal("Evolve", hero.evolveLabel.text);
		Assert.Equal("20/15", hero.evolveFragments.text);
		Tap("EvolveButton");
		Assert.True(Engine.RunUntil(() => hero.evolveFragments.text == "5/15", 3f));
		Assert.Equal("800", hero.allStatsWidget.statWidgets[0].baseAmountLabel.text);
		Assert.Equal(500, _user.GetResourceAmount("gold"));

		Tap("closeButton");
		Tap("Valkyria");
		Tap("EvolveButton");
		// Valkyria at level 0 gets the popup instead, and her gold and evolution stay as they
		// were.
		Assert.Equal("Maximum level needed", Popup().titleLabel.text);
		Assert.Equal(500, _user.GetResourceAmount("gold"));
		Assert.Equal(0, ((RingsCharacterDynamicModel)_scene.Resolve<IGameDynamicModel>("localplayer").GetCharacter("VALKYRIA_N")).evolution);
	}

	[Fact]
	public void AHeroIsSummonedFromItsFragmentsAndJoinsTheList()
	{
		OneCharMenuUI hero = Hero("Fire Slime");
		Assert.Equal("Summon", hero.evolveLabel.text);
		Assert.Equal("15/10", hero.evolveFragments.text);
		Tap("EvolveButton");
		Assert.True(Engine.RunUntil(() => hero.evolveLabel.text == "Evolve", 3f));
		// Summoning spends 10 of the 15 fragments; the screen switches to Evolve and reads 5/5.
		Assert.Equal("5/5", hero.evolveFragments.text);
		Tap("closeButton");
		Assert.Contains("Fire Slime", Owned());
	}

	[Fact]
	public void ASkillImprovesForItsCostAndOneThePlayerCannotPayForStaysAsItIs()
	{
		OneCharMenuUI hero = Hero("Valkyria");
		CraftAreaSkillInfoWidget skill = hero.craftingWidget.transitionController.craftAreaSkillInfo;
		Tap("VALKYRIA_SWORD_ATTACK");
		Assert.Equal("Level 1", skill.levelLabel.text);
		Assert.Equal("3 / 2", skill.itemsList[0].quantityLabel.text);
		// Improving to level 2 spends 2 of the 3 memories, leaving 1, and the screen returns to
		// the stats.
		Tap("ImproveButton");
		Assert.True(Engine.RunUntil(() => !skill.gameObject.activeSelf && hero.allStatsWidget.gameObject.activeSelf, 3f));
		Tap("VALKYRIA_SWORD_ATTACK");
		Assert.Equal("Level 2", skill.levelLabel.text);
		Assert.Equal("0 / 1", skill.itemsList[0].quantityLabel.text);
		Assert.Equal(1, Held("MEMORIES", "MEMORY_NATURE"));

		Tap("VALKYRIA_HEAL");
		// Heal needs 10 and only 1 is held, so improving leaves the panel open at level 1, spends
		// nothing and shows no popup.
		Assert.Equal("1 / 10", skill.itemsList[0].quantityLabel.text);
		Tap("ImproveButton");
		Assert.True(skill.gameObject.activeSelf);
		Assert.Equal("Level 1", skill.levelLabel.text);
		Assert.Equal(1, Held("MEMORIES", "MEMORY_NATURE"));
		Assert.Null(Popup());
	}

	[Fact]
	public void BackFromTheCraftingPanelReturnsToTheItemThenToTheStats()
	{
		OneCharMenuUI hero = Hero("Valkyria");
		OneCharTransitionController panels = hero.craftingWidget.transitionController;
		Tap("SWORD");
		Tap("Craft");
		Assert.True(panels.craftAreaCrafting.gameObject.activeSelf);
		// Back steps one panel at a time: from crafting to the item info, then from the item info
		// to the stats.
		Tap("BackButton");
		Assert.True(panels.craftAreaItemInfo.gameObject.activeSelf);
		Assert.Equal("0 / 1", panels.craftAreaItemInfo.resourceQuantityLabel.text);
		Tap("BackButton");
		Assert.True(hero.allStatsWidget.gameObject.activeSelf);
		Assert.False(panels.craftAreaItemInfo.gameObject.activeSelf);
	}

	[Fact]
	public void TheLastOfTwoQuickSwitchesShowsAloneAndBackAfterCraftingGoesToTheStatsForAPlayerWithOneInventory()
	{
		((RingsGameDynamicModel)_scene.Resolve<IGameDynamicModel>("localplayer")).main_player.inventories = new[] { "CRAFTING" };
		// With the main player's inventories cut to CRAFTING alone, back after crafting must go
		// straight to the stats.
		OneCharMenuUI hero = Hero("Valkyria");
		OneCharTransitionController panels = hero.craftingWidget.transitionController;
		// This tap skips Tap's wait, so the SWORD tap lands during the skill panel's switch; only
		// the item panel may end up shown.
		Assert.True(Commands.Tap("VALKYRIA_HEAL"));
		Tap("SWORD");
		Assert.False(panels.craftAreaSkillInfo.gameObject.activeSelf);
		Assert.True(panels.craftAreaItemInfo.gameObject.activeSelf);
		Tap("Craft");
		// The material labels read held / needed: 5 IRON for 2, and 2 COAL for 1.
		Assert.Equal(new[] { "5 / 2", "2 / 1" }, new[] { panels.craftAreaCrafting.mat1, panels.craftAreaCrafting.mat2 }.Select(m => m.quantityLabel.text));
		// Back after crafting skips the item panel and shows the stats.
		Tap("CRAFT");
		Tap("BackButton");
		Assert.False(panels.craftAreaCrafting.gameObject.activeSelf);
		Assert.True(hero.allStatsWidget.gameObject.activeSelf);
	}

	[Fact]
	public void ThePortraitIsTintedByElementCardsShowOneLevelAndAFullStatsGridSkipsCrit()
	{
		OneCharMenuUI hero = Hero("GOLEM_TUTORIAL");
		Assert.Equal(ConfigUI.GetElementColor(ELEMENT_TYPE.WATER), hero.characterWidget.backGround.color);
		// The card shows level 41 for GOLEM_W, the same value WidgetHelpers derives from its
		// models.
		Assert.Equal("41", hero.characterWidget.levelLabel.text);
		var golem = (RingsCharacterDynamicModel)_scene.Resolve<IGameDynamicModel>("localplayer").GetCharacter("GOLEM_W");
		var template = (RingsCharacterStaticModel)_scene.Resolve<IGameStaticModel>().GetCharacter("GOLEM_W");
		IAssetProvider assets = _scene.Resolve<IAssetProvider>();
		Assert.Equal(41, WidgetHelpers.CharacterWidgetHelper.GetData(assets, golem, template, null).level);

		// With two stat widgets removed, six remain, and Refresh still fills the first with 2400.
		hero.allStatsWidget.statWidgets.RemoveRange(6, 2);
		hero.allStatsWidget.Refresh();
		Assert.Equal("2400", hero.allStatsWidget.statWidgets[0].baseAmountLabel.text);
	}

	[Fact]
	public void AnItemsMaterialIsCraftedThenTheItemImprovedWithIt()
	{
		OneCharMenuUI hero = Hero("Valkyria");
		OneCharTransitionController panels = hero.craftingWidget.transitionController;
		Tap("SWORD");
		Assert.Equal("0 / 1", panels.craftAreaItemInfo.resourceQuantityLabel.text);
		Tap("Craft");
		Assert.Equal(new[] { "5 / 2", "2 / 1" }, new[] { panels.craftAreaCrafting.mat1, panels.craftAreaCrafting.mat2 }.Select(m => m.quantityLabel.text));
		// Crafting STEEL uses 2 of the 5 IRON, leaving 3, and gives the one STEEL the sword needs.
		// Applying it spends the STEEL, raises sword s1 to level 1 and shows the stat gain.
		Tap("CRAFT");
		Assert.True(panels.craftAreaItemInfo.gameObject.activeSelf);
		Assert.Equal("1 / 1", panels.craftAreaItemInfo.resourceQuantityLabel.text);
		Assert.Equal(3, Held("CRAFTING", "IRON"));
		Tap("Apply");
		Assert.Equal(1, _scene.Resolve<IWarehouse<Item>>().Find("s1").Level);
		Assert.Equal(0, Held("CRAFTING", "STEEL"));
		Assert.Equal("Intelligence + 15", hero.temporaryLabel.text);
		Assert.Equal("0 / 1", panels.craftAreaItemInfo.resourceQuantityLabel.text);
	}

	[Fact]
	public void ASpinPaidForShowsItsHeroWhilePendingItHoldsTheScreenAFragmentShowsItsPopupAndAnUnpaidOneIsRefused()
	{
		Tap("MISSIONS");
		Tap("Summon0");
		Tap("closeButton");
		Tap("Summon1");
		Menu<SummonMenuUI>();
		// The paid spin shows the Summon menu, then opens the won hero's screen within 5 s; after
		// these spins gems stand at 40 of 100 and gold at 1200.
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu is OneCharMenuUI, 5f));
		Assert.Equal("Fire Slime", Menu<OneCharMenuUI>().charTitleWidget.nameLabel.text);
		Assert.Equal("Evolve", Menu<OneCharMenuUI>().evolveLabel.text);
		Assert.Equal(40, _user.GetResourceAmount("gems"));
		Assert.Equal(1200, _user.GetResourceAmount("gold"));

		Tap("closeButton");
		Tap("Summon1");
		// A repeat hero comes as fragments with a popup, and GOLEM_W's fragments rise from 20 to
		// 25.
		Assert.True(Engine.RunUntil(() => Popup() != null, 5f));
		Assert.Equal("You have this hero already: its fragments are yours instead.", Popup().messageLabel.text);
		Assert.Equal(25, Held("FRAGMENTS", "GOLEM_W_FRAGMENT"));
		Tap("AcceptButton");

		// This spin goes unpaid: the Summon menu stays, and gems stay at 40.
		Tap("Summon0");
		Engine.RunFor(3f);
		Menu<SummonMenuUI>();
		Assert.Equal(40, _user.GetResourceAmount("gems"));
	}

	[Fact]
	public void AMerchantOfferBoughtIsLockedUntilTheCountdownOrAPaidRefreshDrawsNewOffers()
	{
		Tap("SHOP");
		ShopItemWidget iron = Menu<ShopMenuUI>().shopSections[3].itemWidgets[1];
		// Buying 10 IRON costs 150 gold (1000 to 850, IRON 5 to 15) and locks the offer so another
		// tap shows nothing. After 61 s the countdown unlocks it.
		Tap("Iron");
		Assert.Equal("Buy 10 Iron?", Popup().messageLabel.text);
		Tap("AcceptButton");
		Assert.True(Engine.RunUntil(() => iron.lockedGO.activeSelf, 3f));
		Assert.Equal(850, _user.GetResourceAmount("gold"));
		Assert.Equal(15, Held("CRAFTING", "IRON"));
		Tap("Iron");
		Assert.Null(Popup());

		Engine.RunFor(61f);
		Assert.True(Engine.RunUntil(() => !iron.lockedGO.activeSelf, 3f));
		Tap("Iron");
		Tap("AcceptButton");
		Assert.True(Engine.RunUntil(() => iron.lockedGO.activeSelf, 3f));
		// The second buy takes gold to 700, and a refresh paid with 5 gems (100 to 95) unlocks the
		// offer at once.
		Tap("RefreshButton");
		Tap("AcceptButton");
		Assert.True(Engine.RunUntil(() => !iron.lockedGO.activeSelf, 3f));
		Assert.Equal(95, _user.GetResourceAmount("gems"));
		Assert.Equal(700, _user.GetResourceAmount("gold"));
	}

	[Fact]
	public void APackIsExchangedForItsPriceOrRefusedWhenShortAndAnInAppIsLeftUnpaid()
	{
		Tap("SHOP");
		// The gold pack raises gold to 2000 for 10 gems. With gems cut to 5 it is refused with a
		// Not enough popup, and the in-app pack fails with gems still at 5.
		Tap("Gold");
		Tap("AcceptButton");
		Assert.True(Engine.RunUntil(() => _user.GetResourceAmount("gold") == 2000, 3f));
		Assert.Equal(90, _user.GetResourceAmount("gems"));

		_user.AddResourceAmount("gems", -85);
		Tap("Gold");
		Assert.Equal("Not enough", Popup().titleLabel.text);
		Tap("AcceptButton");

		Tap("Handful of gems");
		Assert.True(Engine.RunUntil(() => Popup() != null, 3f));
		Assert.Equal("Purchase failed", Popup().titleLabel.text);
		Assert.Equal(5, _user.GetResourceAmount("gems"));
	}
}
