/*
 * Starts the full game and exercises the developer menus and template screens through Commands and
 * the GUILayout.Drawn record. Results are read from scene objects, the scene container and the
 * project context. Several tests leave the Game scene for the Map scene or a battle, and values
 * read after such a change come from ProjectContext.Instance. Waits are bounded with
 * Engine.RunUntil, and Engine.RunFor(Commands.Settle) follows each scene load before the next tap.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.game.ui;
using zaltanix.video;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.UI;
using Zaltanix.Rings.UI.Tutorial;
using Zenject;

/// <summary>
/// The developers' tools and the template screens, as a new player of the server stand-in finds them in scene 1
/// (gems 100, gold 1000, energy 50) and in scene 2: the game editor's menus, the template city, the template map
/// with its battle editor, the video ads and the tutorial's pieces.
/// </summary>
public class DevToolsTests
{
	private readonly DiContainer _scene;

	public DevToolsTests()
	{
		Game.Start();
		// home != null also rejects a menu object Unity has already destroyed, which the type
		// pattern alone would accept.
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu is GameMenuUI home && home != null, 5f));
		_scene = Object.FindObjectOfType<SceneContext>().Container;
	}

	private static bool Drew(string row) { return GUILayout.Drawn.Contains(row); }

	/// <summary>Enters the template's map from its main menu and taps the first zone's button.</summary>
	private static void OpenChapter1OnTheMap()
	{
		Assert.True(Commands.Open("MainMenu"));
		Assert.True(Commands.Tap("MapButton"));
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Map", 2f));
		Engine.RunFor(Commands.Settle);
		Assert.True(Commands.Tap("CHAPTER1"));
	}

	/// <summary>The battle's fighters by template, sorted.</summary>
	private static IEnumerable<string> Fighters()
	{
		// Keeps the name up to the first '(', dropping a suffix such as "(Clone)", so every view's
		// name must contain '(' or Substring throws; sorting makes the comparison independent of
		// spawn order.
		return Object.FindObjectsOfType<Zaltanix.Rings.RingsCharacter.RingsBattleCharacterView>().Select(v => v.name.Substring(0, v.name.IndexOf('('))).OrderBy(n => n);
	}

	private static string Text(string name)
	{
		// First throws if no text has that name.
		return Object.FindObjectsOfType<TMP_Text>().First(t => t.name == name).text;
	}

	[Fact]
	public void TheGameEditorsMenusAnswerThroughTheServerStandIn()
	{
		Engine.Frame();
		Assert.Contains("[TestUI]  [TestUI2]  [CoreServer]  [InApp]  [Player]", GUILayout.Drawn);
		Assert.True(Commands.Tap("CoreServer"));
		Assert.True(Commands.Tap("Echo"));
		// The echo reply arrives later, so its row is awaited for up to 2 s; switching to the
		// InApp tab no longer draws it.
		Assert.True(Engine.RunUntil(() => Drew("[Echo]  echo success"), 2f));

		Assert.True(Commands.Tap("InApp"));
		Assert.False(Drew("[Echo]  echo success"));
		Assert.True(Commands.Tap("+ Skus"));
		Assert.True(Commands.Tap("+ InGames"));
		Assert.True(Commands.Tap("gems_small"));
		Assert.True(Drew("Native InApp error"));
		// Buying gold_pack raises gold from 1000 to 2000 for 10 of the 100 gems, while the native
		// gems_small purchase only shows an error.
		Assert.True(Commands.Tap("gold_pack(gold_pack)"));
		Assert.True(Engine.RunUntil(() => Drew("InGame success"), 2f));
		UserController user = _scene.Resolve<UserController>();
		Assert.Equal(2000, user.GetResourceAmount("gold"));
		Assert.Equal(90, user.GetResourceAmount("gems"));

		Assert.True(Commands.Tap("Player"));
		Assert.True(Commands.Tap("+ Gachas"));
		// Filling energy takes it from 50 to 100.
		Assert.True(Commands.Tap("FILL ENERGY"));
		Assert.True(Engine.RunUntil(() => Drew("Last result: Done!"), 2f));
		Assert.Equal(100, user.GetResourceAmount("energy"));
		string id = _scene.Resolve<IGameStaticModel>().LocalUserId;
		// Registering under another id reloads the Game scene with a new local user id, which is
		// read through the project context.
		Assert.True(Commands.Type("LocalUserId", "nobody"));
		Assert.True(Commands.Tap("Register"));
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game" && MenuProvider.currentMenu is GameMenuUI home && home != null, 5f));
		zaltanix.game.ui.PlayerInfoGameEditorMenu.instance.Disable();
		Assert.NotEqual(id, ProjectContext.Instance.Container.Resolve<IGameStaticModel>().LocalUserId);
	}

	[Fact]
	public void TheTemplateScreensListThePlayersBuildingsAndItemsAndAThousandLevels()
	{
		Assert.True(Commands.Open("CityBuildingMenu"));
		string[] buildings = Object.FindObjectOfType<CityBuildingMenu>().buildingsScroller.GetComponentsInChildren<BuildingCellView>().Select(c => c.text.text).ToArray();
		// The first two cells are the player's main building and gold mine, both at level 0.
		Assert.Equal(new[] { "MAIN (main) level 0", "GOLD (gold_mine) level 0" }, buildings.Take(2));
		Assert.True(Commands.Open("InventoryMenu"));
		InventoryMenu inventory = Object.FindObjectOfType<InventoryMenu>();
		Assert.StartsWith("PLAYERBASE (BASE)\n0: POTION x3\n1: -", inventory.inventoryWidget.text.text);
		Assert.StartsWith("EQUIPMENT (EQUIPMENT)\n0: SWORD x1", inventory.equipmentWidget.text.text);
		Assert.True(Commands.Open("LevelMenu"));
		LevelCellView[] cells = Object.FindObjectsOfType<LevelCellView>();
		// The level list holds 1000 cells numbered from 0, so the last reads Level 999.
		Assert.Equal(1000, cells.Length);
		Assert.Equal("Level 999", cells.Single(c => c.name == "Cell 999").text.text);
	}

	[Fact]
	public void TheMapsAreaOpensTeamSelectionForItsLevelAndItsBattle()
	{
		OpenChapter1OnTheMap();
		Assert.True(Commands.Tap("EASY"));
		Engine.Frame();
		Assert.True(Commands.Tap("GoToBattleButton"));
		Assert.True(Commands.Tap("characterWidget(Clone)"));
		Assert.True(Commands.Tap("fightButton"));
		Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<BattleManager>() != null, 3f));
		Engine.RunFor(Commands.Settle);
		// The EASY level's battle holds GOLEM_W and SLIME_W, and the battle config keeps that
		// level's area id.
		Assert.Equal(new[] { "GOLEM_W", "SLIME_W" }, Fighters());
		Assert.Equal("CHAPTER1_EASY_1", ProjectContext.Instance.Container.Resolve<BattleLevelConfig>().levelAreaId);
	}

	[Fact]
	public void TheMapsAreaOpensTheBattleEditorWhoseTeamAndEnemiesOfAClassFightInTheBattleScene()
	{
		OpenChapter1OnTheMap();
		// Chapter 1 on the map shows only its MEDIUM area.
		Assert.Equal(new[] { "CHAPTER1_MEDIUM_1" }, Object.FindObjectsOfType<Zaltanix.UI.Widgets.AreaWidget>().Select(a => a.nameLabel.text));
		Assert.True(Commands.Tap("GoToBattleEditorButton"));
		Assert.Equal("CHAPTER1_MEDIUM_1", Text("textLoadedLevel"));
		Assert.True(Commands.Type("teamClassDropdown", "VALKYRIA"));
		Assert.True(Commands.Type("enemyClassDropdown", "GOLEM"));
		Assert.True(Commands.Tap("EnterButton"));
		Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<BattleManager>() != null, 3f));
		Engine.RunFor(Commands.Settle);
		// Choosing VALKYRIA for the team and GOLEM for the enemies gives VALKYRIA_N against four
		// GOLEM_W.
		Assert.Equal(new[] { "GOLEM_W", "GOLEM_W", "GOLEM_W", "GOLEM_W", "VALKYRIA_N" }, Fighters());
	}

	[Fact]
	public void TheBattleEditorsSavedLevelLoadsBackWithTheSameWaves()
	{
		Assert.True(Commands.Open("BattleEditorMenu"));
		BattleEditorMenu editor = Object.FindObjectOfType<BattleEditorMenu>();
		Assert.True(Commands.Type("zoneLevelDropdown", "CHAPTER1_EASY_2"));
		Assert.True(Commands.Tap("LoadDropDownLevelButton"));
		Assert.True(Commands.Tap("SaveCustomLevelButton"));
		// After saving, random enemies replace the level with a single wave; loading the saved
		// level brings back both waves, and wave 1 holds one GOLEM_W at level 3.
		Assert.True(Commands.Tap("RandomEnemiesButton"));
		Assert.Equal(new[] { "Wave 0" }, editor.battleWavesWidget.GetComponentsInChildren<TMP_Text>().Select(t => t.text));
		Assert.True(Commands.Tap("LoadCustomLevelButton"));
		Assert.Equal(new[] { "Wave 0", "Wave 1" }, editor.battleWavesWidget.GetComponentsInChildren<TMP_Text>().Select(t => t.text).OrderBy(t => t));
		Assert.True(Commands.Tap("Wave 1"));
		Assert.Equal(new[] { "GOLEM_W" }, editor.enemiesWidget.GetComponentsInChildren<EnemyEditorWidget>().Select(e => e.enemyModel.templateId));
		Assert.Equal(3, editor.enemiesWidget.GetComponentInChildren<EnemyEditorWidget>().enemyModel.level);
	}

	[Fact]
	public void TheBattleEditorKeepsTheChosenLevelAndLoadsNoCampaignLevelWhileNoneIsLoaded()
	{
		Assert.True(Commands.Open("BattleEditorMenu"));
		BattleEditorMenu editor = Object.FindObjectOfType<BattleEditorMenu>();
		BattleLevelConfig config = ProjectContext.Instance.Container.Resolve<BattleLevelConfig>();
		Assert.True(Commands.Type("zoneLevelDropdown", "CHAPTER1_EASY_2"));
		Assert.True(Commands.Tap("LoadDropDownLevelButton"));
		Assert.Equal("CHAPTER1_EASY_2", config.levelAreaId);
		Assert.Equal("CHAPTER1_EASY_2", editor.zoneLevelDropdown.options[editor.zoneLevelDropdown.value].text);

		// With CHAPTER2 picked but none of its levels loaded, the campaign-level button sets the
		// config to BATTLE_EDITOR_AREA rather than a campaign level; no DRAGON enemies are found.
		Assert.True(Commands.Type("zoneDropdown", "CHAPTER2"));
		Assert.True(Commands.Tap("RandomTeamButton"));
		Assert.Empty(editor.GetRandomEnemyList("DRAGON"));
		editor.OnLoadCampaignLevelButtonClick();
		Assert.Equal("BATTLE_EDITOR_AREA", config.levelAreaId);
	}

	[Fact]
	public void AVideoIsPreloadedThenWatchedToItsEnd()
	{
		VideoAdSystem video = _scene.Resolve<VideoAdSystem>();
		bool? loaded = null, watched = null;
		// Preloading reports true before the call returns; the shown video reports true between 4
		// and 6 seconds after ShowVideo.
		video.PreloadVideo(l => loaded = l);
		Assert.True(loaded);
		video.ShowVideo("TEST", w => watched = w);
		Engine.RunFor(4f);
		Assert.Null(watched);
		Assert.True(Engine.RunUntil(() => watched != null, 2f));
		Assert.True(watched);
		// The menu's button creates an object named AdVideo TEST.
		Assert.True(Commands.Tap("ShowVideoButton"));
		Assert.NotNull(GameObject.Find("AdVideo TEST"));
	}

	[Fact]
	public void TheTutorialsArrowFollowsItsTargetAndItsPopupsShowTheirTextsWithAMovingArrow()
	{
		Assert.False(Zaltanix.Tasks.TaskInitTutorial.TutorialRunnig);
		Assert.True(Commands.Open("ArrowController"));
		ArrowController arrow = MenuProvider.GetMenu<ArrowController>(TYPE_MENU.ArrowController);
		var target = new GameObject("Target");
		target.transform.position = new Vector3(10, 0, 0);
		arrow.targetNamee = "Target";
		arrow.offsetPosition = new Vector2(0, 2);
		arrow.recalculate = true;
		// The holder is placed at the target plus the offset, (10,0,0) + (0,2) = (10,2,0), and
		// follows the target after one frame when it moves.
		arrow.Setup("Target", new Vector2(0, 2), Quaternion.identity);
		Transform holder = arrow.transform.Find("arrowHolder");
		Assert.True(holder.gameObject.activeSelf);
		Assert.Equal(new Vector3(10, 2, 0), holder.position);
		target.transform.position = new Vector3(-5, 0, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(-5, 2, 0), holder.position);
		arrow.HideArrows();
		Assert.False(holder.gameObject.activeSelf);

		Assert.True(Commands.Open("TutorialPopup"));
		var popup = Object.FindObjectOfType<TutorialPopupController>();
		popup.Init("Welcome", "Tap the city");
		Assert.Equal("Tap the city", popup.GetComponentsInChildren<TMP_Text>().Single(t => t.name == "text").text);
		Transform moving = popup.arrow.transform.Find("animatedGo");
		// A quarter second in, the popup's arrow has risen more than 1 unit in local y.
		Engine.RunFor(0.25f);
		Assert.True(moving.localPosition.y > 1f);
	}
}
