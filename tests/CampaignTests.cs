using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.corebase.user;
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
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu != null && MenuProvider.currentMenu is GameMenuUI, 5f));
	}

	private static Transform Menu(TYPE_MENU type) { return MenuProvider.GetMenu<Component>(type).transform; }

	private static string Text(Transform parent, string name) { return parent.Find(name).GetComponent<TMP_Text>().text; }

	[Fact]
	public void TheMapOpensTheUnlockedChapterAtItsCurrentLevelWhoseGoButtonShowsTheTeamSelection()
	{
		Assert.True(Commands.Tap("Play"));
		Transform map = Menu(TYPE_MENU.MapMenuUI);
		Assert.False(map.Find("ChapterCard1/lockImage").gameObject.activeSelf);
		Assert.True(map.Find("ChapterCard2/lockImage").gameObject.activeSelf);
		Assert.True(Commands.Tap("ChapterCard2"));
		Assert.IsType<MapMenuUI>(MenuProvider.currentMenu);

		Assert.True(Commands.Tap("ChapterCard1"));
		Transform chapter = Menu(TYPE_MENU.ChapterMenuUI);
		Assert.IsType<ChapterMenuUI>(MenuProvider.currentMenu);
		Assert.True(chapter.Find("scrollGrid/LevelMap0/LevelNode0").GetComponent<Button>().IsInteractable());
		Assert.False(chapter.Find("scrollGrid/LevelMap0/LevelNode1").GetComponent<Button>().IsInteractable());
		Assert.False(chapter.Find("scrollGrid/LevelMap0/LevelNode2").gameObject.activeSelf);
		Assert.True(chapter.Find("easyButton/selectedMark").gameObject.activeSelf);
		Assert.True(chapter.Find("normalButton/lockedIcon").gameObject.activeSelf);
		Assert.Equal("50", Text(chapter, "currentEnergyText"));
		Assert.Equal("/5", Text(chapter, "costEnergyText"));
		Assert.Equal(1, chapter.Find("enemiesGrid").Cast<Transform>().Count(t => t.gameObject.activeSelf));
		Assert.Equal(1, chapter.Find("rewardsGrid").Cast<Transform>().Count(t => t.gameObject.activeSelf));

		Assert.True(Commands.Tap("GoButton"));
		Transform selection = Menu(TYPE_MENU.BattleCharacterSelectionMenuUI);
		Assert.IsType<BattleCharacterSelectionMenu>(MenuProvider.currentMenu);
		Assert.Equal("CH_SLIME_W_NAME", Text(selection.Find("EnemyCharacter0"), "nameLabel"));
		Assert.False(selection.Find("EnemyCharacter1").gameObject.activeSelf);
		Assert.False(selection.Find("fightButton").GetComponent<Button>().IsInteractable());
		Assert.True(Commands.Tap("closeButton"));
		Assert.IsType<ChapterMenuUI>(MenuProvider.currentMenu);
	}

	[Fact]
	public void ALevelChosenWithTooLittleEnergyShowsItsPopupAndNothingElse()
	{
		Object.FindObjectOfType<SceneContext>().Container.Resolve<UserController>().AddResourceAmount("energy", -46);
		Assert.True(Commands.Tap("Play"));
		Assert.True(Commands.Tap("ChapterCard1"));
		Assert.True(Commands.Tap("GoButton"));

		Assert.IsType<ChapterMenuUI>(MenuProvider.currentMenu);
		Assert.Equal("Not enough energy", MenuProvider.GetMenu<MultiPopupUI>(TYPE_MENU.MultiPopupUI).titleLabel.text);
		Assert.True(Menu(TYPE_MENU.MultiPopupUI).gameObject.activeSelf);
		Assert.False(Menu(TYPE_MENU.BattleCharacterSelectionMenuUI).gameObject.activeSelf);
	}
}
