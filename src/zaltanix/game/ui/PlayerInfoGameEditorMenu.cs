/*
 * Draws an IMGUI debug panel for the local player in the game editor, taking every service from
 * the scene's Zenject container when Enable runs. DrawEditor wraps the body in one scroll view: a
 * row of account buttons, a user-id text field, the player id and four collapsible sections. The
 * account buttons write LocalUserId on the static model and publish a SyncErrorEvent on the
 * message bus, leaving the reaction to its subscribers. Each spin button creates a fresh server
 * call through CallFactory, and the outcome comes back through the shared status strings, which
 * later repaints read. Resource balances and crafting items are read again on every repaint, so
 * they follow server changes without a refresh step.
 */
namespace zaltanix.game.ui
{
	using Zaltanix.Kernel;
	using zaltanix.corebase.user;
	using UnityEngine;
	using Zenject;
	using zaltanix.gameeditor;
	using zaltanix.coreserver.controllers;
	using System;
	using zaltanix.coreserver.calls;
	using zaltanix.coreserver.engine;
	using zaltanix.corebase;
	using zaltanix.coreserver.calls.gachas;
	using zaltanix.coreserver.calls.user;
	using zaltanix.resources;

    /// <summary>
    /// Debug panel for the local player: account re-registration or re-login, resource balances,
    /// server test prize spins and crafting inventory contents.
    /// </summary>
    public class PlayerInfoGameEditorMenu : IGameEditorMenu
    {
        /// <summary>
        /// Backing field for instance. The object is created on the first read and then kept, so
        /// collapse flags and result strings survive Disable and Enable cycles.
        /// </summary>
        private static PlayerInfoGameEditorMenu _instance;
        /// <summary>
        /// Lazily created singleton, same lifetime pattern as the other editor menus.
        /// </summary>
        public static PlayerInfoGameEditorMenu instance
        {
            get
            {
                if (_instance == null)
                {
                    // The constructor does nothing, so creating the instance resolves no services;
                    // Enable has to run before DrawEditor can draw anything.
                    _instance = new PlayerInfoGameEditorMenu();
                }

                return _instance;
            }

            private set
            {
                _instance = value;
            }
        }

        public string name { get { return "Player"; } }
        public bool showInMenuBar { get { return true; } }

        private DiContainer _container;
        private IWebCallEngine _webEngine;
        private ICallUserController _callUserController;
        /// <summary>
        /// Local player's user model, read only for the id label; resolved under the "localplayer"
        /// binding id.
        /// </summary>
        private UserModel _player;
        /// <summary>
        /// Holds LocalUserId and the resource list; Register and Relogin write LocalUserId through
        /// it.
        /// </summary>
        private IGameStaticModel gameStaticModel;
		/// <summary>
		/// Same "localplayer" binding id as _player but a different contract type; used only to
		/// read the CRAFTING inventory and its items.
		/// </summary>
		private zaltanix.corebase.IGameDynamicModel gameDynamicModel;
        private UserController _userController;
        private UserView _userView;
        /// <summary>
        /// Used only to publish SyncErrorEvent from the two account buttons.
        /// </summary>
        private IMessageBusGlobalSubscriber _messageBus;
        /// <summary>
        /// A new call object is created from this factory on each button press, so calls never
        /// share state.
        /// </summary>
        private CallFactory _callFactory;

        private Vector2 _coreServerScrollViewPos = new Vector2(0, 0);
        /// <summary>
        /// Each flag is passed to StartCollapse and replaced by its return value every pass. Enable
        /// does not reset them, so sections keep their open state across Disable and Enable.
        /// </summary>
        private bool _collapsibleOpen, _collapseGachas, _collapseTuto, _collapseEssences;
        /// <summary>
        /// Edit buffer for the LocalUserId text field; only the Relogin button copies it into the
        /// static model.
        /// </summary>
        private string _newLocalUserId = string.Empty;
        /// <summary>
        /// Status of the "Get all chars" call: "Not called" until first press, then "Processing",
        /// then the done or fail text set by the callbacks.
        /// </summary>
        private string callAllResult = "Not called";
        /// <summary>
        /// Status shared by every spin button in both gacha sections, shown as the panel's last
        /// line.
        /// </summary>
        private string gachaTestResult = "Not launched";

		public PlayerInfoGameEditorMenu()
        {
        }

        public void Enable()
        {
            // Only the scroll position and the id field are reset on opening; section and result
            // state carries over.
            _coreServerScrollViewPos = Vector2.zero;

            // Resolved once per Enable cycle; Disable clears _container so this block runs again,
            // reassigning every field including those Disable leaves set.
            if (_container == null)
            {
                // Throws if no SceneContext is in the loaded scenes, since .Container is read on a
                // null result.
                _container = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;
                _webEngine = _container.Resolve<IWebCallEngine>();
                _callUserController = _container.Resolve<ICallUserController>();
                gameStaticModel = _container.Resolve<IGameStaticModel>();
                _userController = _container.Resolve<UserController>();
                // Named bindings select the local user's objects; Zenject's Resolve throws if
                // nothing is bound under "localUserView" or "localplayer".
                _userView = _container.Resolve<UserView>("localUserView");
                _messageBus = _container.Resolve<IMessageBusGlobalSubscriber>();
                _player = _container.Resolve<UserModel>("localplayer");
				gameDynamicModel = _container.Resolve<zaltanix.corebase.IGameDynamicModel>("localplayer");
				_callFactory = _container.Resolve<CallFactory>();
            }

            // The text field is reset to the currently stored id each time the panel opens,
            // discarding unsaved edits.
            _newLocalUserId = gameStaticModel.LocalUserId;
        }

        /// <summary>
        /// Only three references are cleared; the others stay set until the next Enable overwrites
        /// them.
        /// </summary>
        public void Disable()
        {
            // Clearing _container is what makes the next Enable resolve every service again from
            // the scene loaded at that time.
            _container = null;
            _webEngine = null;
            _callUserController = null;
        }

        /// <summary>
        /// Reads gameStaticModel, _player and the other resolved fields without null checks, so
        /// before the first Enable this throws.
        /// </summary>
        public void DrawEditor()
        {
            CoreServerInfo();
        }

        public void DrawGizmos()
        {

        }

        private void CoreServerInfo()
        {
            // menuWidth and menuHeight from the editor settings size the scroll view, so the panel
            // matches the other editor menus.
            GameEditorSettings settings = GameEditor.instance.settings;
            // Begin/EndScrollView must stay paired on every repaint.
            _coreServerScrollViewPos = GUILayout.BeginScrollView(_coreServerScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));

            // The whole body is drawn inside the scroll view so long sections can scroll.
            PlayerInfo();

            GUILayout.EndScrollView();
        }

        /// <summary>
        /// Runs on every IMGUI pass. A button branch runs only on the pass where GUILayout.Button
        /// reports the click, so each press starts one action.
        /// </summary>
        private void PlayerInfo()
        {
            // Puts Register and Relogin on one row; the matching EndHorizontal must run on every
            // pass to keep the layout groups balanced.
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Register"))
                {
                    // Clearing the stored id and raising a sync error makes the game go through
                    // account handling with no user id, which the button labels as registering
                    // anew.
                    gameStaticModel.LocalUserId = string.Empty;
                    _messageBus.Notify<SyncErrorEvent>(new SyncErrorEvent());
                }

                if (GUILayout.Button("Relogin"))
                {
                    // Stores the typed id and raises the same sync error so the game logs in again
                    // with that account.
                    gameStaticModel.LocalUserId = _newLocalUserId;
                    _messageBus.Notify<SyncErrorEvent>(new SyncErrorEvent());
                }
            }
            GUILayout.EndHorizontal();

            // The field returns the edited text each pass; storing it back is what keeps typed
            // characters between repaints.
            _newLocalUserId = GameEditorUI.TextField("LocalUserId", _newLocalUserId);

            // Reads id_user from the model resolved at Enable on each repaint, so it shows
            // whatever that object holds now.
            GUILayout.Label("ID: " + _player.id_user);
            {
                _collapsibleOpen = GameEditorUI.StartCollapse("Resources", _collapsibleOpen);
                if (_collapsibleOpen)
                {
                    // Amounts are read from the user controller on every repaint, so they update
                    // once a server call changes them.
                    ResourceStaticModel[] resourcesArray = gameStaticModel.GetResourcesArray();
                    // One label per resource in array order; an empty array draws nothing inside
                    // the open section.
                    foreach (ResourceStaticModel resource in resourcesArray)
                    {
                        GUILayout.Label(resource.id + " " + _userController.GetResourceAmount(resource.id));
                    }
                }
                GameEditorUI.EndCollapse();

                _collapseGachas = GameEditorUI.StartCollapse("Gachas", _collapseGachas);
                if (_collapseGachas)
                {
                    if (GUILayout.Button("Get all chars"))
                    {
                        // On success the label asks for a restart, as the granted characters are
                        // not reloaded by this panel.
                        CallUserAllCharacters callUserAllCharacters = _callFactory.Create<CallUserAllCharacters>();
                        // Set before Call so the label shows progress until a callback replaces
                        // it; pressing again while a call is in flight starts a second call and
                        // resets the text.
                        callAllResult = "Processing";
                        // The first delegate sets the done text and the second the fail text; both
                        // only change the string, and the next repaint shows it.
                        callUserAllCharacters.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            callAllResult = "Done! Reboot game";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            callAllResult = "Fail";
                        });
                    }

                    GUILayout.Label("Last result: " + callAllResult);
                    if (GUILayout.Button("Spin materials"))
                    {
                        gachaTestResult = "Launching...";
                        // All spin buttons share gachaTestResult, so the label shows whichever
                        // call finished last, not necessarily the last button pressed.
                        CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
                        // Same spin id as "FILL ESSENCES" below; both buttons trigger the same
                        // server spin.
                        callSpinLaunch.spin = "TEST_LOT_OF_ESSENCES";
                        // Same callback pair as every spin button below: first delegate for done,
                        // second for fail, both writing gachaTestResult.
                        callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Done!";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Fail!";
                        });
                    }

                    // The button caption shows the current "basic_runes" balance, refreshed each
                    // repaint.
                    if (GUILayout.Button("Basic rune (" + _userController.GetResourceAmount("basic_runes") + ")"))
                    {
                        gachaTestResult = "Launching...";
                        // Only the spin id differs between these buttons; each creates its own
                        // CallSpinLaunch and reports into the shared status.
                        CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
                        callSpinLaunch.spin = "BASIC_RUNE";
                        callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Done!";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Fail!";
                        });
                    }

                    if (GUILayout.Button("Fire  Memories "))
                    {
                        gachaTestResult = "Launching...";
                        CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
                        callSpinLaunch.spin = "TEST_SPIN_FIRE_MEMORIES";
                        callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Done!";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Fail!";
                        });
                    }

                    // Caption shows the current "premium_runes" balance.
                    if (GUILayout.Button("Premium rune (" + _userController.GetResourceAmount("premium_runes") + ")"))
                    {
                        gachaTestResult = "Launching...";
                        CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
                        callSpinLaunch.spin = "PREMIUM_RUNE";
                        callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Done!";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Fail!";
                        });
                    }

                    // Like the other test buttons, this only sends a spin id; any balance change
                    // shows up later through the resource labels.
                    if (GUILayout.Button("FILL ENERGY"))
                    {
                        gachaTestResult = "Launching...";
                        CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
                        callSpinLaunch.spin = "TEST_MAX_ENERGY";
                        callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Done!";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Fail!";
                        });
                    }

                    if (GUILayout.Button("FILL RESOURCES"))
                    {
                        gachaTestResult = "Launching...";
                        CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
                        callSpinLaunch.spin = "TEST_LOT_OF_RESOURCES";
                        callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Done!";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Fail!";
                        });
                    }

                    if (GUILayout.Button("FILL ESSENCES"))
                    {
                        gachaTestResult = "Launching...";
                        CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
                        callSpinLaunch.spin = "TEST_LOT_OF_ESSENCES";
                        callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Done!";
                        }, delegate (zaltanix.coreserver.calls.CallBase call)
                        {
                            gachaTestResult = "Fail!";
                        });
                    }

                }
                GameEditorUI.EndCollapse();

                // Separate collapse flag, so the tutorial spins can stay open while the main gacha
                // list is closed.
                _collapseTuto = GameEditorUI.StartCollapse("Gachas tuto", _collapseTuto);
                if (_collapseTuto)
                {
					// Tutorial spins are numbered 1 to 5 and map one-to-one onto
					// TEST_GACHA_TUTO_1..5.
					if (GUILayout.Button("TUTO 1: GOLEM_W"))
					{
						gachaTestResult = "Launching...";
						CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
						callSpinLaunch.spin = "TEST_GACHA_TUTO_1";
						callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Done!";
						}, delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Fail!";
						});
					}

					if (GUILayout.Button("TUTO 2: RUNA PREMIUM"))
					{
						gachaTestResult = "Launching...";
						CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
						callSpinLaunch.spin = "TEST_GACHA_TUTO_2";
						callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Done!";
						}, delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Fail!";
						});
					}

					if (GUILayout.Button("TUTO 3: RUNA, ESEN. GOLEM"))
					{
						gachaTestResult = "Launching...";
						CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
						callSpinLaunch.spin = "TEST_GACHA_TUTO_3";
						callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Done!";
						}, delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Fail!";
						});
					}

					if (GUILayout.Button("TUTO 4: RECUERDOS GOLEM"))
					{
						gachaTestResult = "Launching...";
						CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
						callSpinLaunch.spin = "TEST_GACHA_TUTO_4";
						callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Done!";
						}, delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Fail!";
						});
					}

					if (GUILayout.Button("TUTO 5: OBSIDIAN"))
					{
						gachaTestResult = "Launching...";
						CallSpinLaunch callSpinLaunch = _callFactory.Create<CallSpinLaunch>();
						callSpinLaunch.spin = "TEST_GACHA_TUTO_5";
						callSpinLaunch.Call(delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Done!";
						}, delegate (zaltanix.coreserver.calls.CallBase call)
						{
							gachaTestResult = "Fail!";
						});
					}
				}
                GameEditorUI.EndCollapse();

                _collapseEssences = GameEditorUI.StartCollapse("CRAFTING", _collapseEssences);
                if (_collapseEssences)
                {
					// Only slots whose item id resolves to an item are listed; empty or unknown
					// slots are skipped. GetInventory must find "CRAFTING" or the slot loop
					// throws.
					InventoryDynamicModel inventoryDynamicModel = gameDynamicModel.GetInventory("CRAFTING");
					// Slots are listed in the inventory's own order; the loop draws nothing when
					// the inventory has no slots.
					foreach (Slot slot in inventoryDynamicModel.slots)
					{
						ItemDynamicModel itemDynamicModel = gameDynamicModel.GetItem(slot.itemId);
						if (itemDynamicModel != null)
						{
							// One line per resolved slot, so two slots holding the same template
							// show up as two separate lines.
							GUILayout.Label(itemDynamicModel.templateId + " = " + itemDynamicModel.quantity);
						}
					}
				}

                GameEditorUI.EndCollapse();

                // Drawn after all sections, outside any collapse, so the spin status stays visible
                // even with both gacha sections closed.
                GUILayout.Label("Last result: " + gachaTestResult);
            }
        }
    }
}
