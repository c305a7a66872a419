// The host's part: the developers' tools and the template screens, as the scene files would hold them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.gameeditor;
using zaltanix.video;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Rings.UI;
using Zenject;

namespace Host
{
	/// <summary>
	/// Scene 1's tools: the game editor overlay with its menus, the video ad system with its test buttons, and the
	/// template screens (main menu, city, inventory, levels), hidden until opened; and the battle editor's controls.
	/// </summary>
	public static class DevScreens
	{
		public static void Build()
		{
			var editor = new GameObject("GameEditor");
			editor.AddComponent<GameEditor>().settings = EditorSettings();
			editor.AddComponent<GameEditorRegister>();

			VideoAdSystem video = Game.Create<VideoAdSystem>("VideoAdSystem");
			video.gameObject.AddComponent<ZenjectBinding>().Components = new Component[] { video };
			TestVideoSystem test = Game.Create<TestVideoSystem>("TestVideoSystem");
			Button(test, "PreloadVideoButton", test.OnPreloadVideoButtonClick);
			Button(test, "ShowVideoButton", test.OnShowVideoButtonClick);

			BattleEditorMenu battleEditor = Roots().Select(r => r.GetComponent<BattleEditorMenu>()).First(m => m != null);
			MainMenu main = Hidden<MainMenu>("MainMenu");
			main.battleEditorMenu = battleEditor;
			Button(main, "VideoAdsButton", main.OnVideoAdsButtonClick);
			Button(main, "MapButton", main.GoMapScene);

			CityBuildingMenu city = Hidden<CityBuildingMenu>("CityBuildingMenu");
			city.buildingsCellViewPrefab = Game.CreateChild<BuildingCellView>(SceneFiller.Prefabs(city), "BuildingCellView");
			city.buildingsCellViewPrefab.button = Button(city.buildingsCellViewPrefab.gameObject, city.buildingsCellViewPrefab.OnButtonClick);
			Button(city, "CreateButton", city.OnCreateButtonClick);
			Button(city, "CreateInstantlyButton", city.OnCreateInstantlyButtonClick);
			Button(city, "BuildButton", city.OnBuildButtonClick);
			Button(city, "BuildInstantlyButton", city.OnBuildInstantlyButtonClick);
			Button(city, "CancelButton", city.OnCancelButtonClick);
			Button(city, "FinishBuildInstantlyButton", city.OnFinishBuildInstantlyButtonClick);
			Button(city, "CollectResourcesButton", city.OnCollectResourcesButtonClick);
			Button(city, "BoostProductionButton", city.OnBoostProductionButtonClick);

			Hidden<InventoryMenu>("InventoryMenu");
			Hidden<LevelMenu>("LevelMenu");
			PooledByTypeController pools = Roots().Select(r => r.GetComponent<PooledByTypeController>()).First(p => p != null);
			GenericPooledController levelCells = Game.CreateChild<GenericPooledController>(pools, "LevelCellView");
			levelCells.prefab = Game.CreateChild<LevelCellView>(SceneFiller.Prefabs(levelCells), "LevelCellView").gameObject;

			SceneFiller.Fill(new Component[] { editor.transform, video, test, main, city, pools }.Select(c => c.gameObject).Concat(Roots().Where(r => r.name == "InventoryMenu" || r.name == "LevelMenu")));
			BattleEditor(battleEditor);
		}

		/// <summary>The editor's sizes, the same on desktop and mobile.</summary>
		private static GameEditorSettings EditorSettings()
		{
			var settings = ScriptableObject.CreateInstance<GameEditorSettings>();
			var sizes = new PlatformGameEditorSettings { menuBarHeight = 40, menuBarPadding = 4, menuBarButtonWidth = 120, menuWidth = 480, menuHeight = 640, menuButtonW = 200, menuY = 48, fontSize = 18, toggleSize = 24 };
			foreach (string field in new[] { "desktopUI", "mobileUI" })
				typeof(GameEditorSettings).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(settings, sizes);
			return settings;
		}

		/// <summary>
		/// The battle editor's controls, as its scene file connects them once the filler made them: its dropdowns and
		/// buttons, the wave and character cells' controls, and its Initialize on being shown.
		/// </summary>
		public static void BattleEditor(BattleEditorMenu menu)
		{
			menu.uiElement.useInAnimationsStartEvents = true;
			menu.uiElement.onInAnimationsStart.AddPersistentListener((UnityAction)menu.Initialize);
			menu.levelSceneDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)menu.OnLevelSceneDropdownValueChanged);
			menu.zoneDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)menu.OnZoneDropdownValueChanged);
			menu.zoneLevelDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)menu.OnZoneLevelDropdownValueChanged);
			menu.difficultDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)menu.OnDifficultDropdownValueChanged);
			menu.teamClassDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)menu.OnTeamClassOptionChanged);
			menu.enemyClassDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)menu.OnEnemyClassOptionChanged);
			Button(menu, "LoadCampaignLevelButton", menu.OnLoadCampaignLevelButtonClick);
			Button(menu, "LoadDropDownLevelButton", menu.OnLoadDropDownLevelButtonClick);
			Button(menu, "LoadCustomLevelButton", menu.OnLoadCustomLevelButtonClick);
			Button(menu, "SaveCustomLevelButton", menu.OnSaveCustomLevelButtonClick);
			Button(menu, "RandomTeamButton", menu.FindTeamList);
			Button(menu, "RandomEnemiesButton", menu.FindRandomEnemyList);
			Button(menu, "EnterButton", menu.OnEnterButtonClick);
			Button(menu, "EnterLevelButton", menu.OnEnterLevelButtonClick);
			Button(menu, "BackButton", menu.GoGameScene);
			BattleWaveEditorWidget wave = menu.battleWavesWidget.cellViewPrefab;
			wave.button.onClick.AddPersistentListener((UnityAction)wave.OnButtonClick);
			foreach (EnemyEditorWidget enemy in new[] { menu.enemiesWidget.cellViewPrefab, menu.playerCharactersWidget.cellViewPrefab })
			{
				enemy.templateIdDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)enemy.OnTemplateIdDropdownValueChanged);
				enemy.idDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)enemy.OnIdDropdownValueChanged);
				enemy.levelInput.onEndEdit.AddPersistentListener((UnityAction<string>)enemy.OnLevelInputEndEdit);
				enemy.bossToggle.onValueChanged.AddPersistentListener((UnityAction<bool>)enemy.OnBossToggleValueChanged);
				Button(enemy, "RemoveButton", enemy.OnRemoveButtonClick);
			}
		}

		private static IEnumerable<GameObject> Roots() { return Game.ActiveScene.GetRootGameObjects(); }

		/// <summary>A screen that only the scene's data opens: a hidden root object holding it.</summary>
		private static T Hidden<T>(string name) where T : Component
		{
			T screen = Game.Create<T>(name);
			screen.gameObject.SetActive(false);
			return screen;
		}

		/// <summary>A child button of that name, clicking as its scene file connects it.</summary>
		private static Button Button(Component owner, string name, UnityAction onClick)
		{
			var go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return Button(go, onClick);
		}

		private static Button Button(GameObject go, UnityAction onClick)
		{
			Button button = go.AddComponent<Button>();
			button.onClick.AddPersistentListener(onClick);
			return button;
		}
	}
}
