// The host's part: scene 1's heroes, hero, summon and shop screens, as the scene file would hold them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;

namespace Host
{
	/// <summary>
	/// The widgets of the heroes list and the hero screen that the scene file lists by hand (filter
	/// buttons, stat, item and skill slots, the crafting panels), the hero screen's own preview camera,
	/// the summon screen's spins and the shop's items and refresh buttons.
	/// </summary>
	public static class HeroScreens
	{
		/// <summary>Slots of the hero screen: stats, item slots, skill buttons, skill levels and costs, an item's stat modifiers.</summary>
		private const int Stats = 8, Items = 6, Skills = 4, SkillLevels = 5, SkillCosts = 3, Modifiers = 4, Stars = 5;

		/// <summary>The summon screen's spin widgets.</summary>
		private const int Spins = 4;

		/// <summary>
		/// Fills in the summon, shop, heroes-list and hero screens that Screens.Build has already
		/// put in the scene. Game.Root uses First, so it throws if any of these menus is missing,
		/// which means this must run after those menus exist. It must also run before
		/// SceneFiller.Fill, because the filler only sets references that are still null, and so it
		/// keeps everything set here.
		/// </summary>
		public static void Build()
		{
			SummonMenuUI summon = Game.Root<SummonMenuUI>();
			// Four spin widgets, Summon0 to Summon3, parented to the summon menu; this replaces
			// whatever list the menu held.
			summon.summonWidgets = Enumerable.Range(0, Spins).Select(i => Game.CreateChild<SummonWidget>(summon, "Summon" + i)).ToList();
			foreach (SummonWidget widget in summon.summonWidgets)
				widget.button = widget.gameObject.AddComponent<Button>();
			// Loops over the six sections that Screens.Build created, each of which already holds
			// eight item widgets; here every section and item gets its buttons.
			foreach (ShopSectionWidget section in Game.Root<ShopMenuUI>().shopSections)
			{
				// The Alert object is a plain GameObject that holds the refresh button, so showing
				// or hiding Alert also shows or hides that button.
				section.alertGO = new GameObject("Alert");
				section.alertGO.transform.SetParent(section.transform, false);
				// The Transform is passed as the parent Component, and CreateChild reparents the
				// new object to it.
				section.alertResourceWidget = Game.CreateChild<ResourceWidget>(section.alertGO.transform, "RefreshButton");
				section.alertResourceWidget.button = section.alertResourceWidget.gameObject.AddComponent<Button>();
				foreach (ShopItemWidget item in section.itemWidgets)
					item.button = item.gameObject.AddComponent<Button>();
			}

			CharactersMenuUI heroes = Game.Root<CharactersMenuUI>();
			// Makes one filter button for each integer from 0 up to, but not including, MAX; each
			// integer is cast to ELEMENT_TYPE and the button is named by that value's ToString.
			heroes.filterButtons = Enumerable.Range(0, (int)ELEMENT_TYPE.MAX)
				.Select(i => new CharactersMenuUI.FilterButton { type = (ELEMENT_TYPE)i, button = Button<ActiveColorButtonWidget>(heroes, ((ELEMENT_TYPE)i).ToString()) }).ToList();
			heroes.allCharactersWidget = Game.CreateChild<AllCharactersWidget>(heroes, "Heroes");
			heroes.allCharactersWidget.characterList = Game.CreateChild<InfiniteCharacterListMenu>(heroes.allCharactersWidget, "List");
			// The line cell goes into the hidden Prefabs holder under the list, and the card goes
			// into the line's own holder: Heroes/List/Prefabs/Line/Prefabs/Card. Each prefab
			// therefore sits under an inactive holder and is not a live object.
			CharacterLineWidget line = Game.CreateChild<CharacterLineWidget>(SceneFiller.Prefabs(heroes.allCharactersWidget.characterList), "Line");
			heroes.allCharactersWidget.characterList.cellViewPrefab = line;
			CharacterWidget card = Game.CreateChild<CharacterWidget>(SceneFiller.Prefabs(line), "Card");
			card.button = card.gameObject.AddComponent<Button>();
			// The line takes its card prefab as a GameObject, not as the widget.
			line.characterWidgetPrefab = card.gameObject;

			OneCharMenuUI hero = Game.Root<OneCharMenuUI>();
			// Links the heroes list to the hero screen it opens.
			heroes.onCharMenuUI = hero;
			// The preview camera is a child of the hero screen; it is given to
			// BattleSceneBuilder.Set under the member name previewCamera instead of being assigned
			// directly.
			BattleSceneBuilder.Set(hero, "previewCamera", Game.CreateChild<Camera>(hero, "PreviewCamera"));
			hero.allStatsWidget = Game.CreateChild<AllStatsWidget>(hero, "Stats");
			// Eight stat widgets, named Stat0 to Stat7.
			hero.allStatsWidget.statWidgets = List<StatWidget>(hero.allStatsWidget, "Stat", Stats);
			hero.charTitleWidget = Game.CreateChild<CharTitleWidget>(hero, "Title");
			hero.charTitleWidget.stars = List<Image>(hero.charTitleWidget, "Star", Stars);
			hero.evolveResourceWidget = Game.CreateChild<ResourceWidget>(hero, "EvolveButton");
			hero.evolveResourceWidget.button = hero.evolveResourceWidget.gameObject.AddComponent<Button>();

			// The crafting widget holds the item slots, the skill buttons and the transition
			// controller with its three panels.
			OneCharCraftingWidget crafting = Game.CreateChild<OneCharCraftingWidget>(hero, "Crafting");
			hero.craftingWidget = crafting;
			crafting.allItemsWidget = Game.CreateChild<AllItemsWidget>(crafting, "Items");
			// Six item slots, Item0 to Item5, each on its own Button.
			crafting.allItemsWidget.itemWidgets = Enumerable.Range(0, Items).Select(i => Button<ItemWidget>(crafting.allItemsWidget, "Item" + i)).ToList();
			crafting.allSkillWidget = Game.CreateChild<AllSkillsButtonWidget>(crafting, "Skills");
			crafting.allSkillWidget.skillButtons = Enumerable.Range(0, Skills).Select(i => Button<SkillButtonWidget>(crafting.allSkillWidget, "Skill" + i)).ToList();

			// The item-info, crafting and skill-info panels are children of this controller, and
			// it switches between them.
			OneCharTransitionController transition = Game.CreateChild<OneCharTransitionController>(crafting, "Panels");
			crafting.transitionController = transition;
			CraftAreaItemInfoWidget itemInfo = Game.CreateChild<CraftAreaItemInfoWidget>(transition, "ItemInfo");
			itemInfo.statModifiersWidgets = List<StatWidget>(itemInfo, "Modifier", Modifiers);
			// The popup's button groups: TwoButtons holds TwoButtons0 and TwoButtons1, and
			// OneButton holds OneButton0.
			itemInfo.twoButtonsGO = Buttons(itemInfo, "TwoButtons", 2);
			itemInfo.oneButtonGO = Buttons(itemInfo, "OneButton", 1);
			itemInfo.backButton = Button<ButtonWidget>(itemInfo, "BackButton");
			CraftAreaCraftingWidget craft = Game.CreateChild<CraftAreaCraftingWidget>(transition, "Crafting");
			craft.doCraftButton = Button<ActiveColorButtonWidget>(craft, "CraftButton");
			craft.resource = Button<ItemWidget>(craft, "Resource");
			craft.mat1 = Button<ItemWidget>(craft, "Material1");
			craft.mat2 = Button<ItemWidget>(craft, "Material2");
			craft.backButton = Button<ButtonWidget>(craft, "BackButton");
			CraftAreaSkillInfoWidget skillInfo = Game.CreateChild<CraftAreaSkillInfoWidget>(transition, "SkillInfo");
			skillInfo.improveButton = Button<ActiveColorButtonWidget>(skillInfo, "ImproveButton");
			skillInfo.itemsList = Enumerable.Range(0, SkillCosts).Select(i => Button<ItemWidget>(skillInfo, "Cost" + i)).ToList();
			// Five level rows, Level0 to Level4, built by SkillLevel.
			skillInfo.levelList = Enumerable.Range(0, SkillLevels).Select(i => SkillLevel(skillInfo, i)).ToList();
			skillInfo.backButton = Button<ButtonWidget>(skillInfo, "BackButton");
			transition.craftAreaItemInfo = itemInfo;
			transition.craftAreaCrafting = craft;
			transition.craftAreaSkillInfo = skillInfo;
			// Maps each status to the widget shown for it. The stats widget is a child of the hero
			// screen, not of the controller, but it is still listed here.
			transition.menus = new List<OneCharTransitionController.MenuWithStatus>
			{
				new OneCharTransitionController.MenuWithStatus { widget = hero.allStatsWidget, status = OneCharTransitionController.ONECHAR_MENU_STATUS.STATS },
				new OneCharTransitionController.MenuWithStatus { widget = itemInfo, status = OneCharTransitionController.ONECHAR_MENU_STATUS.ITEM_INFO },
				new OneCharTransitionController.MenuWithStatus { widget = craft, status = OneCharTransitionController.ONECHAR_MENU_STATUS.CRAFTING },
				new OneCharTransitionController.MenuWithStatus { widget = skillInfo, status = OneCharTransitionController.ONECHAR_MENU_STATUS.SKILLS },
			};
		}


		/// <summary>
		/// Creates count children named name plus an index: ("Star", 5) gives Star0 to Star4, and a
		/// count of 0 gives an empty list.
		/// </summary>
		private static List<T> List<T>(Component owner, string name, int count) where T : Component
		{
			return Enumerable.Range(0, count).Select(i => Game.CreateChild<T>(owner, name + i)).ToList();
		}

		/// <summary>A button widget on its own button, so a tap on the object's name clicks it.</summary>
		private static T Button<T>(Component owner, string name) where T : BaseButtonWidget
		{
			// The widget object and its Button share one GameObject.
			T widget = Game.CreateChild<T>(owner, name);
			widget.button = widget.gameObject.AddComponent<Button>();
			return widget;
		}

		/// <summary>
		/// Creates a group object under the owner, with count button widgets named after the group:
		/// ("TwoButtons", 2) gives TwoButtons/TwoButtons0 and TwoButtons/TwoButtons1.
		/// </summary>
		private static CraftAreaItemInfoWidget.ButtonsAndGO Buttons(Component owner, string name, int count)
		{
			var group = new GameObject(name);
			group.transform.SetParent(owner.transform, false);
			return new CraftAreaItemInfoWidget.ButtonsAndGO { gameObject = group, buttons = Enumerable.Range(0, count).Select(i => Button<ButtonWidget>(group.transform, name + i)).ToList() };
		}

		/// <summary>
		/// Creates one row, Level plus i, holding two TextMeshPro texts named level and modifier,
		/// and returns the row together with both texts.
		/// </summary>
		private static CraftAreaSkillInfoWidget.SkillLevelText SkillLevel(Component owner, int i)
		{
			var row = new GameObject("Level" + i);
			row.transform.SetParent(owner.transform, false);
			return new CraftAreaSkillInfoWidget.SkillLevelText { go = row, level = Game.CreateChild<TMPro.TextMeshProUGUI>(row.transform, "level"), modifier = Game.CreateChild<TMPro.TextMeshProUGUI>(row.transform, "modifier") };
		}
	}
}
