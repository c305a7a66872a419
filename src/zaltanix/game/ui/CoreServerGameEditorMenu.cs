using zaltanix.gameeditor;
using UnityEngine;
using zaltanix.coreserver.engine;
using Zenject;
using zaltanix.coreserver.calls;

namespace zaltanix.game.ui {
    /// <summary>
    /// A game editor menu titled "CoreServer" that draws an Echo button and a status label inside a
    /// scroll view sized from the editor settings. Enable resets the scroll position and status
    /// and, when the container is not yet set, looks up the scene container and the web call
    /// engine; Disable drops them. Pressing Echo resolves a new CallEcho, sends a fixed test
    /// string, and sets the status from the success or failure callback.
    /// </summary>
    public class CoreServerGameEditorMenu : IGameEditorMenu {
        /// <summary>
        /// The static constructor creates the single instance exposed here, which
        /// GameEditorRegister registers.
        /// </summary>
        public static CoreServerGameEditorMenu instance { get; private set; }
        static CoreServerGameEditorMenu() { instance = new CoreServerGameEditorMenu(); }

        public string name {
            get { return "CoreServer"; }
        }

        public bool showInMenuBar {
            get { return true; }
        }

        private DiContainer _container;
        private IWebCallEngine _webEngine;
        private CallEcho _callEcho;
        private string _echoText;

        public void Enable() {
            _coreServerScrollViewPos = Vector2.zero;
            _echoText = "Not sent";
            // Disable nulls _container, so the next Enable looks the container up again.
            if (_container == null) {
                _container = Object.FindObjectOfType<SceneContext>().Container;
                _webEngine = _container.Resolve<IWebCallEngine>();
            }
        }

        public void Disable() {
            _container = null;
            _webEngine = null;
            _callEcho = null;
        }

        public void DrawEditor() {
            CoreServerInfo();
        }

        public void DrawGizmos() {
        }

        private Vector2 _coreServerScrollViewPos = new Vector2(0,0);
        private void CoreServerInfo() {
            GameEditorSettings settings = GameEditor.instance.settings;
            _coreServerScrollViewPos = GUILayout.BeginScrollView(_coreServerScrollViewPos, GUILayout.Width(settings.menuWidth), GUILayout.Height(settings.menuHeight));
            {
                // ECHO
                EchoCallInfo();
            }
            GUILayout.EndScrollView();
        }

        private void EchoCallInfo() {
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Echo")) {
                    _echoText = "Sent, not replied";
                    // _container is set only by Enable, so the button needs Enable to have run
                    // first.
                    _callEcho = _container.Resolve<CallEcho>();
                    _callEcho.voice = "Echo test string";
                    // The callbacks only change _echoText; the label shows the new text the next
                    // time DrawEditor runs.
                    _callEcho.Call((CallBase callObject)=>{
                        _echoText = "echo success";
                    }, (CallBase callObject)=>{
                        _echoText = "echo fail";
                    });
                }
                GUILayout.Label(_echoText);
            }
            GUILayout.EndHorizontal();
        }
    }
}
