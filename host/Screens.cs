// The host's part: scene 1's screens, as the scene file would hold them.
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Rings.Camera;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.UI;
using Zaltanix.Rings.UI.Tutorial;
using zaltanix.taskmanager;
using Zenject;

namespace Host
{
	/// <summary>
	/// The main camera on its city path, the city, the UI installer, every menu and popup under its
	/// TYPE_MENU name (hidden until shown), and the loading steps that connect the chat and then show
	/// the home screen.
	/// </summary>
	public static class Screens
	{
		/// <summary>The resources the bars show, one counter each.</summary>
		private static readonly RESOURCE_TYPE[] BarResources = { RESOURCE_TYPE.GEMS, RESOURCE_TYPE.GOLD, RESOURCE_TYPE.ENERGY, RESOURCE_TYPE.TECH, RESOURCE_TYPE.ARENA_TICKETS };

		/// <summary>The shop's sections (its three kinds, then the merchants) and the items a section can show.</summary>
		private const int ShopSections = 6, ShopItems = 8;

		/// <summary>
		/// Builds scene 1's camera, city and menus, and chains the home-menu task onto the loading
		/// tasks. Everything set by hand happens before SceneFiller.Fill, and the fix-ups after
		/// Fill cover what the filler cannot or should not set.
		/// </summary>
		public static void Build(TaskManager manager)
		{
			// The scene context and its DIUIInstaller are the ones GameScene created before
			// calling this method.
			Game.Root<SceneContext>().GetComponent<DIUIInstaller>().menuProvider = new MenuProvider();

			Camera camera = Game.Create<Camera>("Main Camera");
			// Unity's Camera.main looks for this tag.
			camera.gameObject.tag = "MainCamera";
			camera.gameObject.AddComponent<CameraPathInterpolator>();
			CameraPathController path = camera.gameObject.AddComponent<CameraPathController>();
			// The ZoomIn path's four nodes lie 5 units from the origin, and the ZoomOut path's lie
			// 10 units out.
			path.zoomInSplineRoot = Path("ZoomIn", 5);
			path.zoomOutSplineRoot = Path("ZoomOut", 10);
			camera.gameObject.AddComponent<BuildingPortraitCamera>();
			Game.Create<Camera>("UI Camera");

			var city = new GameObject("City");
			// The BuildingConstructorManager is the one GameScene created; FindObjectOfType finds
			// only active objects, and a missing one would throw here.
			Object.FindObjectOfType<BuildingConstructorManager>().transform.SetParent(city.transform, false);

			// The battle editor menu is its own element, named BattleEditorMenu, and is hidden
			// until shown.
			var editor = new GameObject("BattleEditorMenu");
			editor.AddComponent<UIElement>().elementName = editor.name;
			editor.SetActive(false);
			GameMenuUI home = Menu<GameMenuUI>(TYPE_MENU.GameMenuUI);
			home.battleEditorMenu = editor.AddComponent<BattleEditorMenu>();
			home.city = city;
			home.allResourcesWidget = ResourceBar(home);
			// One bar at the bottom, with one button for each GAME_MENU_BUTTON_FUNCIONS value.
			home.allButtonWithPosition = new List<GameMenuUI.ButtonPositions>
			{
				new GameMenuUI.ButtonPositions { allButtons = ButtonBar(home, System.Enum.GetValues(typeof(ConfigUI.GAME_MENU_BUTTON_FUNCIONS)).Length), position = ConfigUI.GAME_MENU_BUTTON_POSITIONS.BOTTOM }
			};
			ShopMenuUI shop = Menu<ShopMenuUI>(TYPE_MENU.ShopMenuUI);
			shop.allResourcesWidget = ResourceBar(shop);
			shop.sections = new List<ShopSectionWidgetData.SHOP_SECTION> { ShopSectionWidgetData.SHOP_SECTION.BUILDINGS, ShopSectionWidgetData.SHOP_SECTION.INAPPS, ShopSectionWidgetData.SHOP_SECTION.INGAMES };
			// Six section widgets for the three listed kinds and then the merchants, each with
			// eight item widgets.
			shop.shopSections = Enumerable.Range(0, ShopSections).Select(i => Game.CreateChild<ShopSectionWidget>(shop, "Section" + i)).ToList();
			foreach (ShopSectionWidget section in shop.shopSections)
				section.itemWidgets = Enumerable.Range(0, ShopItems).Select(i => Game.CreateChild<ShopItemWidget>(section, "Item" + i)).ToList();
			SummonMenuUI summon = Menu<SummonMenuUI>(TYPE_MENU.SummonMenuUI);
			summon.allResourcesWidget = ResourceBar(summon);
			CharactersMenuUI heroes = Menu<CharactersMenuUI>(TYPE_MENU.CharactersMenuUI);
			heroes.getMoreButton = ButtonWidget(heroes, "GetMoreButton");
			Menu<QuestMenuUI>(TYPE_MENU.QuestMenuUI);
			Menu<MapMenuUI>(TYPE_MENU.MapMenuUI);
			Menu<ArenaMenuUI>(TYPE_MENU.ArenaMenuUI);
			Menu<ChatMenuUI>(TYPE_MENU.ChatMenuUI);
			Menu<OneCharMenuUI>(TYPE_MENU.OneCharMenuUI);
			Menu<ChapterMenuUI>(TYPE_MENU.ChapterMenuUI);
			Menu<BattleCharacterSelectionMenu>(TYPE_MENU.BattleCharacterSelectionMenuUI);
			CampaignScreens.Build();
			Menu<BuildingSelectionMenu>(TYPE_MENU.BuildingSelectionMenuUI);
			Menu<BuildingConstruictionMenuUI>(TYPE_MENU.BuildingConstructionMenuUI);
			Menu<SetDefenseMenu>(TYPE_MENU.SetDefenseMenu);
			// Menu requires a BaseMenuUI, so ArrowController is placed under its own element like
			// the other menus.
			Menu<ArrowController>(TYPE_MENU.ArrowController);
			Menu<BasePopupUI>(TYPE_MENU.LoadingPopupUI);
			MultiPopup(Menu<MultiPopupUI>(TYPE_MENU.MultiPopupUI));
			LoginPopupUI login = Menu<LoginPopupUI>(TYPE_MENU.LoginPopupUI);
			// IntroPopup is added directly to its element, without going through Menu, so nothing
			// here sets a uiElement for it.
			Element(TYPE_MENU.IntroPopup).AddComponent<IntroPopup>();
			CityScreen.Build(city);

			// Takes a snapshot of the tasks that exist before the arena, chat and home-menu tasks
			// are added. TaskInitGameMenu waits only on these, so it never depends on itself or on
			// the tasks added below.
			Task[] loading = manager.GetComponentsInChildren<Task>(true);
			ArenaScreens.Build(manager);
			Game.CreateChild<TaskConnectChat>(manager, "TaskConnectChat");
			Game.CreateChild<TaskInitGameMenu>(manager, "TaskInitGameMenu").dependencies = loading;

			HeroScreens.Build();
			// Fill walks only components from the game's own assembly and sets only null
			// references, so it keeps the hand-set fields above and fills in the rest.
			SceneFiller.Fill(Game.ActiveScene.GetRootGameObjects());
			// ScrollRect comes from Unity's UI library, not the game's assembly, so the filler
			// leaves its content empty and it is set here.
			foreach (ScrollRect scroll in All<ScrollRect>().Where(s => s.content == null))
				scroll.content = Game.CreateChild<RectTransform>(scroll, "Content");
			foreach (ReloadRivalsWidget reload in All<ReloadRivalsWidget>())
				reload.gameObject.AddComponent<CountDown>();
			// Clears lastMenu on every menu, hidden ones included, so no menu starts out pointing
			// at another one the filler may have linked.
			foreach (BaseMenuUI menu in All<BaseMenuUI>())
				menu.lastMenu = null;
			// Removes the home menu's close button along with the reference to it.
			Object.DestroyImmediate(home.closeButton.gameObject);
			home.closeButton = null;
			Button accept = Game.CreateChild<Button>(login, "AcceptButton");
			accept.onClick.AddListener(login.OnAcceptButton);
			// Menu finds the hero screen made earlier by its element name and returns that same
			// component.
			OneCharMenuUI oneChar = Menu<OneCharMenuUI>(TYPE_MENU.OneCharMenuUI);
			Game.CreateChild<Button>(oneChar, "ShareButton").onClick.AddListener(oneChar.ShareCurrentChar);
			DevScreens.Build();
		}

		private static IEnumerable<T> All<T>()
		{
			// Passing true includes inactive objects, which covers every hidden menu.
			return Game.ActiveScene.GetRootGameObjects().SelectMany(go => go.GetComponentsInChildren<T>(true));
		}

		/// <summary>The scene's hidden element of that TYPE_MENU name, made the first time it is asked for.</summary>
		internal static GameObject Element(TYPE_MENU type)
		{
			string name = type.ToString();
			// Looks up an existing element among the scene's roots by name; if several share the
			// name, the first one is used.
			GameObject go = Game.ActiveScene.GetRootGameObjects().FirstOrDefault(r => r.name == name);
			if (go != null)
				return go;
			go = new GameObject(name);
			go.AddComponent<UIElement>().elementName = name;
			// The element is deactivated after its UIElement is added, and stays hidden until it
			// is shown.
			go.SetActive(false);
			return go;
		}

		/// <summary>The menu of that TYPE_MENU name, on its hidden element.</summary>
		private static T Menu<T>(TYPE_MENU type) where T : BaseMenuUI
		{
			// Returns the existing menu; uiElement is set only when the menu is newly added.
			GameObject go = Element(type);
			T menu = go.GetComponent<T>();
			if (menu == null)
			{
				menu = go.AddComponent<T>();
				menu.uiElement = go.GetComponent<UIElement>();
			}
			return menu;
		}

		/// <summary>A resource bar with one counter for each resource the bars show.</summary>
		private static AllResourcesWidget ResourceBar(Component owner)
		{
			AllResourcesWidget bar = Game.CreateChild<AllResourcesWidget>(owner, "ResourceBar");
			// The names list and the widget list come from the same array, so index i of one
			// matches index i of the other: GEMS is first and ARENA_TICKETS is fifth.
			bar.resourcesNames = BarResources.ToList();
			bar.resourceWidgets = BarResources.Select(r => Game.CreateChild<ResourceWidget>(bar, r.ToString())).ToList();
			return bar;
		}

		/// <summary>A bar of buttons, each showing its label on the button itself.</summary>
		private static AllButtonsWidget ButtonBar(Component owner, int count)
		{
			AllButtonsWidget bar = Game.CreateChild<AllButtonsWidget>(owner, "ButtonBar");
			bar.buttons = Enumerable.Range(0, count).Select(i => ButtonWidget(bar, "Button" + i)).ToList();
			return bar;
		}

		private static ButtonWidget ButtonWidget(Component owner, string name)
		{
			ButtonWidget widget = Game.CreateChild<ButtonWidget>(owner, name);
			widget.button = widget.gameObject.AddComponent<Button>();
			// The label is a child object of the button widget.
			widget.textLabel = Game.CreateChild<TextMeshProUGUI>(widget, "Label");
			return widget;
		}

		/// <summary>The multi-purpose popup: its three button groups, each holding its buttons.</summary>
		private static void MultiPopup(MultiPopupUI popup)
		{
			popup.buttonsAlert = new GameObject("ButtonsAlert");
			popup.buttonsConfirmation = new GameObject("ButtonsConfirmation");
			popup.buttonsResources = new GameObject("ButtonsResources");
			// All three button groups are children of the popup, so they hide with it.
			foreach (GameObject group in new[] { popup.buttonsAlert, popup.buttonsConfirmation, popup.buttonsResources })
				group.transform.SetParent(popup.transform, false);
			popup.acceptAlertButton = Game.CreateChild<Button>(popup.buttonsAlert.transform, "AcceptButton");
			popup.acceptConfirmationButton = Game.CreateChild<Button>(popup.buttonsConfirmation.transform, "AcceptButton");
			popup.cancelConfirmationButton = Game.CreateChild<Button>(popup.buttonsConfirmation.transform, "CancelButton");
			popup.acceptResourcesButton = Game.CreateChild<Button>(popup.buttonsResources.transform, "AcceptButton");
			popup.cancelResourcesButton = Game.CreateChild<Button>(popup.buttonsResources.transform, "CancelButton");
		}

		/// <summary>A camera path: a loop of four nodes round the city.</summary>
		public static GameObject Path(string name, float size)
		{
			var root = new GameObject(name);
			// For size 5, the nodes are at (5,0,0), (0,0,5), (-5,0,0) and (0,0,-5).
			Vector3[] corners = { new Vector3(size, 0, 0), new Vector3(0, 0, size), new Vector3(-size, 0, 0), new Vector3(0, 0, -size) };
			foreach (Vector3 corner in corners)
			{
				var node = new GameObject("Node");
				// The root stays at the origin, so setting the world position below places each
				// node at its corner offset.
				node.transform.SetParent(root.transform);
				node.transform.position = corner;
			}
			return root;
		}
	}
}
