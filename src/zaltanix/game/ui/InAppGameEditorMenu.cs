/*
 * Adds a debug panel to the in-game editor with three collapsible sections: native store SKUs,
 * in-app offers and in-game offers. Each section shows the last purchase result of its system and
 * one button per entry that starts a purchase. Enable resolves the services from the scene's
 * Zenject container and resets the view. Disable drops those references, so the next Enable
 * resolves them again. DrawEditor must only run while enabled, because opening any section
 * dereferences the resolved services.
 */
namespace zaltanix.game.ui
{
	using UnityEngine;
	using Zenject;
	using zaltanix.kernel;
	using zaltanix.inapp;
	using zaltanix.gameeditor;

	public class InAppGameEditorMenu : IGameEditorMenu
	{
		/// <summary>
		/// Lazily created singleton: the first read of instance constructs it, and the private
		/// setter means only this class can replace it.
		/// </summary>
		private static InAppGameEditorMenu _instance;
		public static InAppGameEditorMenu instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new InAppGameEditorMenu();
				}

				return _instance;
			}

			private set
			{
				_instance = value;
			}
		}

		public string name { get { return "InApp"; } }
		public bool showInMenuBar { get { return true; } }

		private DiContainer _container;
		private Kernel _kernel;
		private INativeInAppSystem _nativeInAppSystem;
		private IInAppSystem _inAppSystem;
		private IInGameSystem _inGameSystem;
		private bool _skusCollapsibleOpen;
		private bool _inAppsCollapsibleOpen;
		private bool _inGamesCollapsibleOpen;
		private Vector2 _inAppServerScrollViewPos = new Vector2(0, 0);
		private corebase.InAppStaticModel _currentInApp;
		private corebase.InGameStaticModel _currentInGame;

		public InAppGameEditorMenu()
		{
		}

		public void Enable()
		{
			// Services are resolved only when no container is held, so repeated Enable calls keep
			// the first ones; if the scene has no SceneContext, FindObjectOfType returns null and
			// reading Container throws.
			if (_container == null)
			{
				_container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
				_kernel = _container.Resolve<Kernel>();
				_nativeInAppSystem = _container.Resolve<INativeInAppSystem>();
				_inAppSystem = _container.Resolve<IInAppSystem>();
				_inGameSystem = _container.Resolve<IInGameSystem>();
			}

			// Every Enable scrolls back to the top and closes all three sections.
			_inAppServerScrollViewPos = Vector2.zero;
			_skusCollapsibleOpen = _inAppsCollapsibleOpen = _inGamesCollapsibleOpen = false;

		}

		public void Disable()
		{
			// Nulling the container is what makes the next Enable resolve again; drawing an open
			// section after Disable would hit null services.
			_container = null;
			_kernel = null;
			_nativeInAppSystem = null;
			_inAppSystem = null;
			_inGameSystem = null;
		}

		public void DrawEditor()
		{
			GameEditorSettings settings = GameEditor.instance.settings;

			// IMGUI rebuilds the layout on each call, so the returned scroll position is stored to
			// persist between draws; the size comes from the shared editor settings.
			_inAppServerScrollViewPos = GUILayout.BeginScrollView(_inAppServerScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));
			{
				// The returned flag is written back so the open state lasts between draws;
				// EndCollapse runs even when the section is closed, pairing every StartCollapse.
				_skusCollapsibleOpen = GameEditorUI.StartCollapse("Skus", _skusCollapsibleOpen);
				if (_skusCollapsibleOpen)
				{
					SkusInfo();
				}
				GameEditorUI.EndCollapse();

				_inAppsCollapsibleOpen = GameEditorUI.StartCollapse("InApps", _inAppsCollapsibleOpen);
				if (_inAppsCollapsibleOpen)
				{
					InAppsInfo();
				}
				GameEditorUI.EndCollapse();

				_inGamesCollapsibleOpen = GameEditorUI.StartCollapse("InGames", _inGamesCollapsibleOpen);
				if (_inGamesCollapsibleOpen)
				{
					InGamesInfo();
				}
				GameEditorUI.EndCollapse();
			}

			GUILayout.EndScrollView();

		}

		public void DrawGizmos()
		{

		}

		private void SkusInfo()
		{
			// Only these four results print a label; any other value of lastPurchaseResult shows
			// nothing.
			switch (_nativeInAppSystem.lastPurchaseResult)
			{
				case PURCHASE_RESULT.CANCEL:
					GUILayout.Label("Native InApp canceled");
					break;
				case PURCHASE_RESULT.ERROR:
					GUILayout.Label("Native InApp error");
					break;
				case PURCHASE_RESULT.IN_PROCESS:
					GUILayout.Label("Native InApp in process");
					break;
				case PURCHASE_RESULT.SUCCESS:
					GUILayout.Label("Native InApp success");
					break;
			}

			InAppSettings inAppSettings = _nativeInAppSystem.settings;
			// One button per SKU in currentSkus; the callback only logs, and the outcome appears
			// in the label above on later draws via lastPurchaseResult.
			foreach (string sku in inAppSettings.currentSkus)
			{
				if (GUILayout.Button(sku))
				{
					_nativeInAppSystem.Purchase(sku, delegate (PURCHASE_RESULT result) 
					{
						Debug.Log("native inapp result: " + result);
					});
				}
			}
		}

		private void InAppsInfo()
		{
			switch (_inAppSystem.lastPurchaseResult)
			{
				case PURCHASE_RESULT.CANCEL:
					GUILayout.Label("InApp canceled");
					break;
				case PURCHASE_RESULT.ERROR:
					GUILayout.Label("InApp error");
					break;
				case PURCHASE_RESULT.IN_PROCESS:
					GUILayout.Label("InApp in process");
					break;
				case PURCHASE_RESULT.SUCCESS:
					GUILayout.Label("InApp success");
					break;
			}

			corebase.IGameStaticModel gameStaticModel = _kernel.gameData;
			// Each id from the static data is resolved through GetInApp and labelled as code(id),
			// e.g. "GEMS(12)".
			foreach (string id in gameStaticModel.InApps)
			{
				corebase.InAppStaticModel inAppStaticModel = gameStaticModel.GetInApp(id);
				if (GUILayout.Button(inAppStaticModel.code + "(" + inAppStaticModel.id + ")"))
				{
					_currentInApp = inAppStaticModel;
					// Unlike the native path, this purchase takes the static model plus the fixed
					// string "STANDARD".
					_inAppSystem.Purchase(_currentInApp, "STANDARD", delegate (PURCHASE_RESULT result) 
					{
						Debug.Log("inapp result: " + result);
					});
				}
			}
		}

		private void InGamesInfo()
		{
			switch (_inGameSystem.lastPurchaseResult)
			{
				case PURCHASE_RESULT.CANCEL:
					GUILayout.Label("InGame canceled");
					break;
				case PURCHASE_RESULT.ERROR:
					GUILayout.Label("InGame error");
					break;
				case PURCHASE_RESULT.IN_PROCESS:
					GUILayout.Label("InGame in process");
					break;
				case PURCHASE_RESULT.SUCCESS:
					GUILayout.Label("InGame success");
					break;
			}

			corebase.IGameStaticModel gameStaticModel = _kernel.gameData;
			// Same pattern as InAppsInfo, but in-game purchases take only the model and the
			// callback.
			foreach (string id in gameStaticModel.InGames)
			{
				corebase.InGameStaticModel inGameStaticModel = gameStaticModel.GetInGame(id);
				if (GUILayout.Button(inGameStaticModel.code + "(" + inGameStaticModel.id + ")"))
				{
					_currentInGame = inGameStaticModel;
					_inGameSystem.Purchase(_currentInGame, delegate (PURCHASE_RESULT result) 
					{
						Debug.Log("ingame result: " + result);
					});
				}
			}
		}
	}
}
