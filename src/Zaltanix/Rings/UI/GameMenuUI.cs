/*
 * Main in-game hub menu. Initialize enables camera and building touch input, maps each button
 * group to its screen position, and sets up the resources and portrait widgets. It then fills
 * every group with the default buttons and, after 0.2 s, starts timed resource-collection
 * coroutines for the ENERGY and ARENA_TICKETS buildings. Default button clicks go through
 * OnButtonClickWithFunction to the Go methods, which open other menus through MenuProvider. Other
 * code can swap a position's buttons with ConfigureButtons; each group's loadedId stops the same
 * set from loading twice. FreeResources disables touch, clears those ids so defaults reload next
 * time, and stops the coroutines.
 */
namespace Zaltanix.Rings.UI {
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using zaltanix.buildings;
	using zaltanix.corebase;
	using zaltanix.corebase.user;
	using Zaltanix.Core.Game.AssetsProviders;
	using Zaltanix.Core.Game.Base.Model.Progress;
	using Zaltanix.Core.Game.Base.Warehouses;
	using Zaltanix.Rings.Base;
	using Zaltanix.Rings.Battle;
	using Zaltanix.Rings.Buildings;
	using Zaltanix.Rings.Camera;
	using Zaltanix.Rings.Items;
	using Zaltanix.Rings.RingsCharacter;
	using UnityEngine;
	using Zenject;
	using System;

	public class GameMenuUI : BaseMenuUI {

		[Zenject.Inject]
		public IAssetProvider _assetProvider { get; private set; }

		[Zenject.Inject]
		public IGameStaticModel _gameStaticModel { get; private set; }

		[Zenject.Inject]
		public UserController _userController { get; private set; }

		public GameDynamicModel<PlayerDynamicModel, RingsCharacterDynamicModel, RingsItemDynamicModel,
			BuildingDynamicModel, InventoryDynamicModel, ProgressDynamicModel> _gameDynamicModel {
			// Reinterprets the injected local-player model as the concrete generic model; the cast
			// throws if the bound type differs.
			get { return (GameDynamicModel<PlayerDynamicModel, RingsCharacterDynamicModel, RingsItemDynamicModel,
			BuildingDynamicModel, InventoryDynamicModel, ProgressDynamicModel>)_iGameDynamicModel; }
		}

		[Zenject.Inject]
		public IWarehouse<RingsCharacterModel> _characterWarehouse { get; private set; }

		[Zenject.Inject]
		private BuildingConstructorManager buildingConstructionManager;

		[Zenject.Inject]
		private BuildingSystem _buildingSystem;

		[Zenject.Inject(Id = "localplayer")]
		private IGameDynamicModel _iGameDynamicModel;

		CameraPathController cameraController;

		public AllResourcesWidget allResourcesWidget;
		[System.Serializable]
		public class ButtonPositions {
			public AllButtonsWidget allButtons;
			public ConfigUI.GAME_MENU_BUTTON_POSITIONS position;
		}
		public List<ButtonPositions> allButtonWithPosition;
		private Dictionary<ConfigUI.GAME_MENU_BUTTON_POSITIONS, AllButtonsWidget> allButtonDictionary;
		public PortraitWidget portrait;

		public override void Initialize() {
			DoTouch(true);
			MakeDictionary();
			DoResourcesWidget();
			DoPortraitWidget();
			DoButtonsWidget();
			// This is a delayed call by method name; the callee checks that the menu is still
			// active, because it may have been hidden during the 0.2 s delay.
			Invoke("WaitToStartRefreshResources", .2f);
		}

		/// <summary>
		/// This is static, so a requested zone survives across menu instances. ForceMenu sends keys
		/// containing "ARENA" to the arena and any other key to the map, forcing that level.
		/// </summary>
		public static string forceMenu_zoneKey = "";

		private void ForceMenu() {
			if (forceMenu_zoneKey != string.Empty) {
				if (forceMenu_zoneKey.Contains("ARENA")) {
					GoArena();
				} else {
					MapMenuUI mapMenu = MenuProvider.GetMenu<MapMenuUI>(TYPE_MENU.MapMenuUI);
					GoNextMenu(mapMenu);
					mapMenu.ForceGoLevel(forceMenu_zoneKey);
				}
				// The key is cleared so the forced navigation happens only once.
				forceMenu_zoneKey = string.Empty;
			}
		}

		private void WaitToStartRefreshResources() {
			if (gameObject.activeInHierarchy) {
				StartCoroutine("ProduceResources", "ENERGY");
				StartCoroutine("ProduceResources", "ARENA_TICKETS");
			}
		}

		private void LogUIElementNames() {
			string[] names = DoozyUI.UIManager.GetElementNames();
			foreach (string item in names) {
				Debug.LogError(item);
			}
		}

		public GameObject city;

		private void DoTouch(bool _active) {
			// The camera controller is fetched from the main camera on first use and cached.
			if (cameraController == null) {
				cameraController = Camera.main.GetComponent<CameraPathController>();
			}
			cameraController.SetEnableInteraction(_active);
			buildingConstructionManager.SubscribeTouch(_active);
		}

		private void MakeDictionary() {
			allButtonDictionary = new Dictionary<ConfigUI.GAME_MENU_BUTTON_POSITIONS, AllButtonsWidget>();
			foreach (var item in allButtonWithPosition) {
				// Dictionary.Add throws if two entries in the list share a position.
				allButtonDictionary.Add(item.position, item.allButtons);
			}
		}

		public BattleEditorMenu battleEditorMenu;

		private void DoButtonsWidget() {
			foreach (var item in allButtonWithPosition) {
				// The first fill is without animation, so the default buttons appear immediately.
				ConfigureButtonsAsDefault(item.position, false);
				item.allButtons.Enable();
			}
		}

		public void ConfigureButtons(List<ButtonWidgetData> buttonsData, ConfigUI.GAME_MENU_BUTTON_POSITIONS position, string loadedId) {
			// The call is skipped if the position is unknown, if that group is animating, or if
			// this loadedId is already shown. A request made during an animation is dropped, not
			// queued.
			if (allButtonDictionary.ContainsKey(position) && (allButtonDictionary[position].inAnimation == false) && (allButtonDictionary[position].loadedId != loadedId)) {
				AllButtonsWidgetData allButtonsData = new AllButtonsWidgetData(buttonsData, _assetProvider);
				allButtonDictionary[position].loadedId = loadedId;
				allButtonDictionary[position].InitializeWithAnimation(allButtonsData);
			}
		}

		public void ConfigureButtonsAsDefault(ConfigUI.GAME_MENU_BUTTON_POSITIONS position, bool _withAnimation = true) {
			// "Default" is the loadedId that marks the default set; ConfigureButtons called with
			// this id would be treated as already loaded.
			string defaultId = "Default";
			if (allButtonDictionary.ContainsKey(position) && (allButtonDictionary[position].inAnimation == false) && (allButtonDictionary[position].loadedId != defaultId)) {
				AllButtonsWidgetData allButtonsData = new AllButtonsWidgetData(_assetProvider, OnButtonClickWithFunction);
				allButtonDictionary[position].loadedId = defaultId;
				if (_withAnimation) {
					allButtonDictionary[position].InitializeWithAnimation(allButtonsData);
				} else {
					allButtonDictionary[position].Initialize(allButtonsData);
				}
			}
		}

		private void DoPortraitWidget() {
			PortraitWidgetData data = WidgetHelpers.PortraitWidgetHelper.GetData(_assetProvider, _gameDynamicModel.main_player, _userController);
			portrait.Initialize(data);
			portrait.Enable();
		}

		private void DoResourcesWidget() {
			AllResourcesWidgetData data = WidgetHelpers.AllResourcesWidgetHelper.GetData(_userController, _assetProvider, _gameStaticModel, _userController);
			allResourcesWidget.Initialize(data);
			allResourcesWidget.Enable();
		}

		private void OnButtonClickWithFunction(ConfigUI.GAME_MENU_BUTTON_FUNCIONS _function) {
			Debug.Log("#UI# ONCLICK: " + _function);
			switch (_function) {
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.BUILD:
					GoBuild();
					break;
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.HEROES:
					GoHeroes();
					break;
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.INBOX:
					GoInbox();
					break;
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.PLAY:
					GoMap();
					break;
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.ARENA:
					GoArena();
					break;
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.MISSIONS:
					GoMissions();
					break;
				// SALE is accepted but does nothing.
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.SALE:
					break;
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.SHOP:
					GoShop();
					break;
				case ConfigUI.GAME_MENU_BUTTON_FUNCIONS.CHAT:
					GoChat();
					break;
				default:
					break;
			}
		}

		public void GoMissions() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.SummonMenuUI));
		}
		public void GoMap() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.MapMenuUI));
		}

		public void GoInbox() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.QuestMenuUI));
		}

		public void GoHeroes() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.CharactersMenuUI));
		}

		/// <summary>
		/// Shows the loading overlay and hides it again after one second.
		/// </summary>
		public void GOLOADING() {
			LoadingOn();
			StartCoroutine(backLoading());
		}

		IEnumerator backLoading() {
			yield return new WaitForSeconds(1);
			LoadingOff();
		}

		public void GoBuild() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.ShopMenuUI));
		}

		public void GoShop() {
			// The shop instance is fetched first so CenterSection can be applied to it after the
			// navigation call.
			ShopMenuUI shopMenuUI = MenuProvider.GetMenu<ShopMenuUI>(TYPE_MENU.ShopMenuUI);
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.ShopMenuUI));
			shopMenuUI.CenterSection(ShopSectionWidgetData.SHOP_SECTION.BUILDINGS);
		}

		public void GoArena() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.ArenaMenuUI));
		}

		public void GoChat() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.ChatMenuUI));
		}

		public override void FreeResources() {
			base.FreeResources();
			DoTouch(false);
			// Clearing loadedId makes the next ConfigureButtonsAsDefault reload instead of
			// skipping.
			foreach (var item in allButtonDictionary) {
				item.Value.loadedId = string.Empty;
			}
			allResourcesWidget.FreeResources();
			// Coroutines started by string name can only be stopped by that same string name.
			StopCoroutine("ProduceResources");
			StopCoroutine("ProduceResources");
		}

		protected override void BlockingMenu() {
			// Guards the case where blocking runs before MakeDictionary has built the dictionary.
			if (allButtonDictionary == null) {
				return;
			}
			allResourcesWidget.BlockWidget();
			portrait.BlockWidget();
			foreach (var item in allButtonDictionary) {
				item.Value.BlockWidget();
			}
		}

		protected override void UnBlockingMenu() {
			allResourcesWidget.UnBlockWidget();
			portrait.UnBlockWidget();
			foreach (var item in allButtonDictionary) {
				item.Value.UnBlockWidget();
			}
		}

		public void BlockButtons(ConfigUI.GAME_MENU_BUTTON_POSITIONS position) {
			if (allButtonDictionary.ContainsKey(position)) {
				allButtonDictionary[position].BlockWidget();
			}
		}

		public void UnBlockButtons(ConfigUI.GAME_MENU_BUTTON_POSITIONS position) {
			if (allButtonDictionary.ContainsKey(position)) {
				allButtonDictionary[position].UnBlockWidget();
			}
		}

		IEnumerator ProduceResources(string buildingId) {
			// If the player has no building with this id, the coroutine ends at once.
			BuildingDynamicModel dynamicModel = _gameDynamicModel.GetBuilding(buildingId);
			if (dynamicModel != null) {
				BuildingStaticModel staticModel = _gameStaticModel.GetBuilding(dynamicModel.templateId);
				// Gives seconds per unit from the hourly rate at the building's level; a rate of
				// 12 gives 3600 / 12 = 300 s.
				float productionTime = 3600 / (float)staticModel.resource_production[dynamicModel.level];

				System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
				// Current Unix time in seconds, which is compared with the building's stored
				// lastProductionTime.
				int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;
				float lastProductionSeconds = cur_time - dynamicModel.lastProductionTime;
				yield return new WaitForSeconds(.5f);
				// Waits only for the rest of the current interval, clamped at 0 when overdue. With
				// 300 s per unit and 120 s elapsed, the coroutine waits 0.5 s plus 180 s before
				// the first collection.
				yield return new WaitForSeconds(Mathf.Clamp(productionTime - lastProductionSeconds, 0, float.MaxValue));
				// The loop runs until the coroutine is stopped or the object is disabled.
				// productionTime is fixed at start, so a level change takes effect only after a
				// restart.
				while (true) {
					_buildingSystem.CollectResources(buildingId);

					// A collection restarts the interval, so each wait after it lasts a full one.
					yield return new WaitForSeconds(productionTime);
				}
			}
		}
	}
}
