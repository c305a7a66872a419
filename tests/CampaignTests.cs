/*
 * Taps through the campaign menus from the home screen and checks what the map, a chapter and team
 * selection show for a new player with 50 energy. The constructor starts the game and waits for
 * the home menu. Tap presses named objects one by one with a settle after each, and
 * BattleSceneTests reuses it. Some tests change the player's energy, progress or a level's cost
 * before the menus are opened.
 */
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// The campaign's screens in scene 1, tapped as a new player of the server stand-in finds them (50 energy, no
/// progress): the map, a chapter by its progress, and team selection.
/// </summary>
public class CampaignTests
{
	public CampaignTests()
	{
		Game.Start();
		// Fails unless the home menu is current within 5 seconds.
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu != null && MenuProvider.currentMenu is GameMenuUI, 5f));
	}

	/// <summary>Taps each in turn, as a player does, the game running on for a moment after each.</summary>
	public static void Tap(params string[] names)
	{
		foreach (string name in names)
		{
			// Each name must match a tappable object, or the test fails.
			Assert.True(Commands.Tap(name));
			Engine.RunFor(Commands.Settle);
		}
	}

	private static Transform Menu(TYPE_MENU type) { return MenuProvider.GetMenu<Component>(type).transform; }

	private static string Text(Transform parent, string name) { return parent.Find(name).GetComponent<TMP_Text>().text; }

	[Fact]
	public void TheMapOpensTheUnlockedChapterAtItsCurrentLevelWhoseGoButtonShowsTheTeamSelection()
	{
		Tap("Play");
		Transform map = Menu(TYPE_MENU.MapMenuUI);
		Assert.False(map.Find("ChapterCard1/lockImage").gameObject.activeSelf);
		Assert.True(map.Find("ChapterCard2/lockImage").gameObject.activeSelf);
		// Tapping the locked card leaves the map current.
		Tap("ChapterCard2");
		Assert.IsType<MapMenuUI>(MenuProvider.currentMenu);

		Tap("ChapterCard1");
		Transform chapter = Menu(TYPE_MENU.ChapterMenuUI);
		Assert.IsType<ChapterMenuUI>(MenuProvider.currentMenu);
		// Only the first level is open; the second is shown locked and the third is hidden.
		Assert.True(chapter.Find("scrollGrid/LevelMap0/LevelNode0").GetComponent<Button>().IsInteractable());
		Assert.False(chapter.Find("scrollGrid/LevelMap0/LevelNode1").GetComponent<Button>().IsInteractable());
		Assert.False(chapter.Find("scrollGrid/LevelMap0/LevelNode2").gameObject.activeSelf);
		Assert.True(chapter.Find("easyButton/selectedMark").gameObject.activeSelf);
		Assert.True(chapter.Find("normalButton/lockedIcon").gameObject.activeSelf);
		Assert.Equal("50", Text(chapter, "currentEnergyText"));
		// 50 energy against the level's cost of 5.
		Assert.Equal("/5", Text(chapter, "costEnergyText"));
		Assert.Equal(1, chapter.Find("enemiesGrid").Cast<Transform>().Count(t => t.gameObject.activeSelf));
		Assert.Equal(1, chapter.Find("rewardsGrid").Cast<Transform>().Count(t => t.gameObject.activeSelf));

		Tap("GoButton");
		Transform selection = Menu(TYPE_MENU.BattleCharacterSelectionMenuUI);
		Assert.IsType<BattleCharacterSelectionMenu>(MenuProvider.currentMenu);
		Assert.Equal("Water Slime", Text(selection.Find("EnemyCharacter0"), "nameLabel"));
		Assert.False(selection.Find("EnemyCharacter1").gameObject.activeSelf);
		// With no hero chosen, the fight button stays disabled.
		Assert.False(selection.Find("fightButton").GetComponent<Button>().IsInteractable());
		Tap("closeButton");
		Assert.IsType<ChapterMenuUI>(MenuProvider.currentMenu);
	}

	[Fact]
	public void ALevelChosenWithTooLittleEnergyShowsItsPopupAndNothingElse()
	{
		// 50 - 46 leaves 4 energy, less than the level's 5.
		Object.FindObjectOfType<SceneContext>().Container.Resolve<UserController>().AddResourceAmount("energy", -46);
		Tap("Play", "ChapterCard1", "GoButton");

		Assert.IsType<ChapterMenuUI>(MenuProvider.currentMenu);
		Assert.Equal("Not enough energy", MenuProvider.GetMenu<MultiPopupUI>(TYPE_MENU.MultiPopupUI).titleLabel.text);
		Assert.True(Menu(TYPE_MENU.MultiPopupUI).gameObject.activeSelf);
		Assert.False(Menu(TYPE_MENU.BattleCharacterSelectionMenuUI).gameObject.activeSelf);
	}

	[Fact]
	public void TappedHeroesJoinTheTeamInTheFirstFreeSlotLeaveItOnASecondTapAndTheTeamComesBackNextTime()
	{
		Tap("Play", "ChapterCard1", "GoButton");
		Button fight = Menu(TYPE_MENU.BattleCharacterSelectionMenuUI).Find("fightButton").GetComponent<Button>();
		Tap("icon_character_quad_golem_w", "icon_character_quad_valkyria_n");
		Assert.True(fight.IsInteractable());
		// The golem, then the valkyrie, fill slots 0 and 1.
		Assert.Equal(new[] { 1, 1, 0 }, Slots(3));

		Tap("Slot0");
		// Tapping the golem's slot takes it out, freeing slot 0 while the valkyrie stays in slot
		// 1.
		Assert.Equal(new[] { 0, 1, 0 }, Slots(3));
		Tap("icon_character_quad_valkyria_n");
		// Tapping the valkyrie's portrait again removes her, and with nobody left the fight button
		// is disabled.
		Assert.False(fight.IsInteractable());
		Tap("icon_character_quad_golem_w", "closeButton", "GoButton");
		// After closing and reopening the selection, the golem is back in slot 0.
		Assert.Equal(new[] { 1, 0, 0 }, Slots(3));
		Assert.True(fight.IsInteractable());
	}

	[Fact]
	public void ALevelTappedOnTheMapShowsItsOwnEnergyCost()
	{
		DiContainer scene = Object.FindObjectOfType<SceneContext>().Container;
		// currentLevel 1 makes the second level current; its cost is set to 60 before the map is
		// opened.
		scene.Resolve<RingsGameDynamicModel>("localplayer").progress["CHAPTER1_EASY"] = new ProgressDynamicModel { id = "CHAPTER1_EASY", currentLevel = 1 };
		((RingsGameStaticModel)scene.Resolve<IGameStaticModel>()).GetZoneLevelModel("CHAPTER1_EASY_2").cost = 60;
		Tap("Play", "ChapterCard1");
		Transform chapter = Menu(TYPE_MENU.ChapterMenuUI);
		Assert.Equal("/60", Text(chapter, "costEnergyText"));
		Tap("LevelNode0");
		// Tapping the first node switches the cost to that level's 5.
		Assert.Equal("/5", Text(chapter, "costEnergyText"));
	}

	/// <summary>How many views each of the selection zone's first slots holds.</summary>
	private static int[] Slots(int count)
	{
		// GameObject.Find finds only active objects; each slot's child transforms are counted.
		return Enumerable.Range(0, count).Select(i => GameObject.Find("Slot" + i).transform.Cast<Transform>().Count(view => view != null)).ToArray();
	}
}
