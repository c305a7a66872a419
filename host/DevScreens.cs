// The host's part: the developers' tools and the template screens, as the scene files would hold them.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.gameeditor;
using zaltanix.kernel;
using zaltanix.video;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Rings.UI;
using Zaltanix.Rings.UI.Tutorial;
using Zaltanix.UI.Widgets;
using Zenject;

namespace Host
{
	/// <summary>
	/// Scene 1's tools: the game editor overlay with its menus, the video ad system with its test buttons, and the
	/// template screens (main menu, city, inventory, levels), hidden until opened; the tutorial's popup and loading
	/// step; the battle editor's controls; and
	/// scene 2, the template's map.
	/// </summary>
	public static class DevScreens
	{
		/// <summary>The team selection's slots in scene 2.</summary>
		private const int TeamSlots = 4;

		/// <summary>
		/// Builds scene 1's tools and template screens in three steps: make the objects and set the
		/// references that need a specific value, let SceneFiller supply every reference still
		/// null, then wire the battle editor's controls, which only exist once the filler has run.
		/// </summary>
		public static void Build()
		{
			var editor = new GameObject("GameEditor");
			// The editor's settings are a runtime asset from EditorSettings, so no asset file is
			// needed.
			editor.AddComponent<GameEditor>().settings = EditorSettings();
			editor.AddComponent<GameEditorRegister>();

			VideoAdSystem video = Game.Create<VideoAdSystem>("VideoAdSystem");
			// Binding the ad system in the scene container lets the scene's installers resolve it
			// for the screens that play ads.
			SceneBuilders.Bind(video);
			TestVideoSystem test = Game.Create<TestVideoSystem>("TestVideoSystem");
			Button(test, "PreloadVideoButton", test.OnPreloadVideoButtonClick);
			Button(test, "ShowVideoButton", test.OnShowVideoButtonClick);

			// Root<T> takes the first root object that has the component and throws when none
			// does, so a BattleEditorMenu must already be a root of the active scene when Build
			// runs.
			BattleEditorMenu battleEditor = Game.Root<BattleEditorMenu>();
			MainMenu main = Hidden<MainMenu>("MainMenu");
			main.battleEditorMenu = battleEditor;
			Button(main, "VideoAdsButton", main.OnVideoAdsButtonClick);
			Button(main, "MapButton", main.GoMapScene);

			CityBuildingMenu city = Hidden<CityBuildingMenu>("CityBuildingMenu");
			// The cell prefab sits in the city's inactive Prefabs holder, so it never acts as a
			// live cell; the clones the menu makes from it are the live ones.
			city.buildingsCellViewPrefab = Game.CreateChild<BuildingCellView>(SceneFiller.Prefabs(city), "BuildingCellView");
			// The prefab's click button goes on the prefab's own object rather than a child, so
			// each clone carries a button wired to its own OnButtonClick.
			city.buildingsCellViewPrefab.button = BattleSceneBuilder.Button(city.buildingsCellViewPrefab.gameObject, city.buildingsCellViewPrefab.OnButtonClick);
			Button(city, "CreateButton", city.OnCreateButtonClick);
			Button(city, "CreateInstantlyButton", city.OnCreateInstantlyButtonClick);
			Button(city, "BuildButton", city.OnBuildButtonClick);
			Button(city, "BuildInstantlyButton", city.OnBuildInstantlyButtonClick);
			Button(city, "CancelButton", city.OnCancelButtonClick);
			Button(city, "FinishBuildInstantlyButton", city.OnFinishBuildInstantlyButtonClick);
			Button(city, "CollectResourcesButton", city.OnCollectResourcesButtonClick);
			Button(city, "BoostProductionButton", city.OnBoostProductionButtonClick);

			GameObject tutorial = Screens.Element(TYPE_MENU.TutorialPopup);
			tutorial.AddComponent<TutorialPopupController>();
			// The tutorial's loading task is made a child of the scene's existing TaskManager
			// root, so that manager runs it with its other tasks.
			Zaltanix.Tasks.TaskInitTutorial tutorialTask = Game.CreateChild<Zaltanix.Tasks.TaskInitTutorial>(Game.Root<zaltanix.taskmanager.TaskManager>(), "TaskInitTutorial");

			// These two results are dropped; Fill below picks their objects up again by their root
			// names.
			Hidden<InventoryMenu>("InventoryMenu");
			Hidden<LevelMenu>("LevelMenu");
			PooledByTypeController pools = Game.Root<PooledByTypeController>();
			GenericPooledController levelCells = Game.CreateChild<GenericPooledController>(pools, "LevelCellView");
			levelCells.prefab = Game.CreateChild<LevelCellView>(SceneFiller.Prefabs(levelCells), "LevelCellView").gameObject;

			// Fill sees only the subtrees passed here, including inactive ones. Components are
			// turned into their game objects, and GameObjects are passed through their transforms.
			// The battle editor is left out, so its fields keep the values it already has.
			SceneFiller.Fill(new Component[] { editor.transform, video, test, main, city, pools, tutorial.transform, tutorialTask }.Select(c => c.gameObject).Concat(Roots().Where(r => r.name == "InventoryMenu" || r.name == "LevelMenu")));
			// This runs after Fill because BattleEditor reads the menu's dropdowns and cell
			// prefabs; any still null would throw.
			BattleEditor(battleEditor);
		}

		/// <summary>
		/// Scene 2, the template's campaign map: its camera moving between the world and the underworld, a 3D button
		/// for each zone (named after it) opening the zone's level list, the level cards' prefab, team selection and
		/// the battle editor (hidden until an area shows them), the back button, and the task that opens the map.
		/// </summary>
		public static void MapScene()
		{
			SceneContext context = Game.CreateSceneContext(typeof(DIUIInstaller));
			// The menu provider is set on the installer right after the context is made, before it
			// installs its bindings.
			context.GetComponent<DIUIInstaller>().menuProvider = new MenuProvider();
			Game.Create<Camera>("UI Camera");
			CampaingMenu map = Game.Create<CampaingMenu>("CampaingMenu");
			var camera = Game.CreateChild<Camera>(map, "CampaignCamera");
			// The campaign camera starts inactive; the map turns it on when it is needed.
			camera.gameObject.SetActive(false);
			CameraMovement movement = camera.gameObject.AddComponent<CameraMovement>();
			BattleSceneBuilder.Set(map, "camera", camera);
			BattleSceneBuilder.Set(map, "cameraMovement", movement);
			// Targets come in the order World, then UnderWorld, taken from the map's children of
			// those names.
			BattleSceneBuilder.Set(movement, "targets", new[] { "World", "UnderWorld" }.Select(n => BattleSceneBuilder.Child(map, n).transform).ToArray());
			// The cast requires the project container to hold a RingsGameStaticModel as its static
			// model; any other model throws InvalidCastException here.
			var zones = ((Zaltanix.Rings.Base.RingsGameStaticModel)ProjectContext.Instance.Container.Resolve<zaltanix.corebase.IGameStaticModel>()).GetZoneModelKeys();
			// Each 3D button is named after its zone key, so a click can tell which zone's levels
			// to open.
			BattleSceneBuilder.Set(map, "SceneLoadButtons", zones.Select(zone => Game.CreateChild<Button3D>(map, zone)).ToArray());
			map.GoToWorldButton = Game.CreateChild<Button3D>(map, "GoToWorldButton");
			map.GoToUnderWorldButton = Game.CreateChild<Button3D>(map, "GoToUnderWorldButton");
			Button(map, "BackButton", map.BackToMain);

			Zaltanix.UI.Menus.LevelMenu levels = Hidden<Zaltanix.UI.Menus.LevelMenu>("LevelMenu");
			BattleSceneBuilder.Set(map, "levelMenu", levels.gameObject.AddComponent<DoozyUI.UIElement>());
			BattleSceneBuilder.Set(map, "levelMenuScript", levels);
			// Each button gets its own difficulty because a foreach variable is a fresh copy in
			// every iteration. A lambda on the EASY button passes "EASY", not the last value of
			// the loop.
			foreach (string difficulty in new[] { "EASY", "MEDIUM", "HARD" })
				Button(levels, difficulty, () => levels.OnDifficultSelected(difficulty));
			AreaWidget card = Game.CreateChild<AreaWidget>(SceneFiller.Prefabs(levels), "AreaWidget");
			BattleSceneBuilder.Set(levels, "AreaWidgetPrefab", card.gameObject);
			map.battleEditorMenu = Game.Create<BattleEditorMenu>("BattleEditorMenu");
			map.battleCharracterSelectionMenu = Hidden<BattleCharacterSelectionMenu>("BattleCharacterSelectionMenu");
			// Each UI element is named after its object's name, for example "BattleEditorMenu", so
			// it can be looked up by that name.
			foreach (Component menu in new Component[] { map, map.battleEditorMenu, map.battleCharracterSelectionMenu })
				menu.gameObject.AddComponent<DoozyUI.UIElement>().elementName = menu.name;
			BattleCharacterSelectionMenu team = map.battleCharracterSelectionMenu;
			// Button returns the button it wires, which is then stored in the menu's fightButton
			// field.
			BattleSceneBuilder.Set(team, "fightButton", Button(team, "fightButton", team.OnEnterButtonClick));
			BattleSceneBuilder.Set(team, "characterWidget", Game.CreateChild<CharacterInfoWidget>(SceneFiller.Prefabs(team), "characterWidget").gameObject);
			team.selectionZone = BattleSceneBuilder.Child(team, "selectionZone");
			// With TeamSlots = 4 this makes TeamSlot0 to TeamSlot3 under the selection zone, in
			// that order.
			team.teamPlaceholders = Enumerable.Range(0, TeamSlots).Select(i => Game.CreateChild<CharacterSelectionPlaceholder>(team.selectionZone.transform, "TeamSlot" + i).gameObject).ToList();

			var manager = Game.Create<zaltanix.taskmanager.TaskManager>("TaskManager");
			manager.startOnStart = true;
			Game.CreateChild<TaskCallFunction>(manager, "TaskCallFunction").menuCampaign = map;

			// Fill runs last over every root and only sets fields that are still null, so the
			// values set above stay as they are.
			SceneFiller.Fill(Roots());
			// The portraits widget only exists after Fill has made the card's parts. The card is
			// in an inactive Prefabs holder, so the search must include inactive objects or it
			// would return null.
			PortraitsWidget portraits = card.GetComponentInChildren<PortraitsWidget>(true);
			BattleSceneBuilder.Set(portraits, "portraitPrefab", Game.CreateChild<Image>(SceneFiller.Prefabs(portraits), "Portrait"));
			// This points the field at the UI element added to the map above, instead of leaving
			// the filler to supply one.
			BattleSceneBuilder.Set(map, "CampaingMenuUIElement", map.GetComponent<DoozyUI.UIElement>());
			BattleEditor(map.battleEditorMenu);
			// team.uiElement is set by Fill, which hands a field of that type the owner's own
			// element, so this wiring must come after Fill.
			team.uiElement.useInAnimationsStartEvents = true;
			team.uiElement.onInAnimationsStart.AddPersistentListener((UnityAction)team.Initialize);
		}

		/// <summary>The editor's sizes, the same on desktop and mobile.</summary>
		private static GameEditorSettings EditorSettings()
		{
			var settings = ScriptableObject.CreateInstance<GameEditorSettings>();
			var sizes = new PlatformGameEditorSettings { menuBarHeight = 40, menuBarPadding = 4, menuBarButtonWidth = 120, menuWidth = 480, menuHeight = 640, menuButtonW = 200, menuY = 48, fontSize = 18, toggleSize = 24 };
			// Desktop and mobile receive the same sizes, so the editor looks the same on both.
			foreach (string field in new[] { "desktopUI", "mobileUI" })
				BattleSceneBuilder.Set(settings, field, sizes);
			return settings;
		}

		/// <summary>
		/// The battle editor's controls, as its scene file connects them once the filler made them: its dropdowns and
		/// buttons, the wave and character cells' controls, and its Initialize on being shown; it starts, then hides.
		/// </summary>
		public static void BattleEditor(BattleEditorMenu menu)
		{
			// The object is made active so its components start up, while startHidden leaves the
			// hiding to the UI element.
			menu.uiElement.startHidden = true;
			menu.gameObject.SetActive(true);
			menu.uiElement.useInAnimationsStartEvents = true;
			menu.uiElement.onInAnimationsStart.AddPersistentListener((UnityAction)menu.Initialize);
			// The listeners are added as persistent ones, as a scene file stores them, one for
			// each dropdown's int index.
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
			// The wave label is moved under its button, keeping its local position, because the
			// filler made it a direct child of the widget.
			wave.text.transform.SetParent(wave.button.transform, false);
			// Enemy and player-character cells share the EnemyEditorWidget type, so both prefabs
			// get the same wiring.
			foreach (EnemyEditorWidget enemy in new[] { menu.enemiesWidget.cellViewPrefab, menu.playerCharactersWidget.cellViewPrefab })
			{
				enemy.templateIdDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)enemy.OnTemplateIdDropdownValueChanged);
				enemy.idDropdown.onValueChanged.AddPersistentListener((UnityAction<int>)enemy.OnIdDropdownValueChanged);
				enemy.levelInput.onEndEdit.AddPersistentListener((UnityAction<string>)enemy.OnLevelInputEndEdit);
				enemy.bossToggle.onValueChanged.AddPersistentListener((UnityAction<bool>)enemy.OnBossToggleValueChanged);
				Button(enemy, "RemoveButton", enemy.OnRemoveButtonClick);
			}
		}

		/// <summary>
		/// GetRootGameObjects also returns inactive roots, so hidden screens are found by name too.
		/// </summary>
		private static IEnumerable<GameObject> Roots() { return Game.ActiveScene.GetRootGameObjects(); }

		/// <summary>A screen that only the scene's data opens: a hidden root object holding it.</summary>
		private static T Hidden<T>(string name) where T : Component
		{
			T screen = Game.Create<T>(name);
			// The screen is deactivated right after it is made; it stays hidden until something in
			// the scene activates it.
			screen.gameObject.SetActive(false);
			return screen;
		}

		/// <summary>A child button of that name, clicking as its scene file connects it.</summary>
		private static Button Button(Component owner, string name, UnityAction onClick)
		{
			// The named child's button is both wired and returned, so callers can also store it in
			// a field.
			return BattleSceneBuilder.Button(BattleSceneBuilder.Child(owner, name), onClick);
		}
	}
}
