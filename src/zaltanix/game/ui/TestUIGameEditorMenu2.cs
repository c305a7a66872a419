/*
 * One shared instance draws a Click button and a label on one row, each click adding one to the
 * count shown. Enable sets the count back to zero whenever the menu is chosen.
 */
using UnityEngine;
using zaltanix.gameeditor;

namespace zaltanix.game.ui {
    /// <summary>
    /// Second sample debug menu, to try switching between menus: a button counting its clicks.
    /// </summary>
    public class TestUIGameEditorMenu2 : IGameEditorMenu {
        public static TestUIGameEditorMenu2 instance { get; private set; }
        static TestUIGameEditorMenu2() { instance = new TestUIGameEditorMenu2(); }

        public string name {
            get { return "TestUI2"; }
        }

        public bool showInMenuBar {
            get { return true; }
        }

        private int _clicks;

        public void Enable() {
            _clicks = 0;
        }

        public void Disable() {
        }

        public void DrawEditor() {
            GUILayout.BeginHorizontal();
            {
                // GUILayout.Button is true only on the GUI pass that handles the click. The count
                // therefore rises once per click, though OnGUI runs several times a frame.
                if (GUILayout.Button("Click")) {
                    _clicks++;
                }
                GUILayout.Label("Clicks: " + _clicks);
            }
            GUILayout.EndHorizontal();
        }

        public void DrawGizmos() {
        }
    }
}
