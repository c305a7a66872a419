/*
 * One shared instance, built by the static constructor, is kept for registering with the game
 * editor. It draws a collapsible "Text" section whose field's text is echoed in a label under it.
 * Enable closes the section each time the menu is chosen, while the typed text is kept.
 */
using UnityEngine;
using zaltanix.gameeditor;

namespace zaltanix.game.ui {
    /// <summary>
    /// Sample debug menu trying out the editor's layout helpers: a collapsible section holding a text
    /// field, echoed below it.
    /// </summary>
    public class TestUIGameEditorMenu : IGameEditorMenu {
        public static TestUIGameEditorMenu instance { get; private set; }
        static TestUIGameEditorMenu() { instance = new TestUIGameEditorMenu(); }

        public string name {
            get { return "TestUI"; }
        }

        public bool showInMenuBar {
            get { return true; }
        }

        private bool _collapsibleOpen;
        private string _text = string.Empty;

        public void Enable() {
            _collapsibleOpen = false;
        }

        public void Disable() {
        }

        public void DrawEditor() {
            // StartCollapse returns the flipped state only on the pass its button is clicked, so
            // storing it back is what keeps the section open or shut.
            _collapsibleOpen = GameEditorUI.StartCollapse("Text", _collapsibleOpen);
            if (_collapsibleOpen) {
                _text = GameEditorUI.TextField("Text", _text);
                GUILayout.Label(_text);
            }
            GameEditorUI.EndCollapse();
        }

        public void DrawGizmos() {
        }
    }
}
