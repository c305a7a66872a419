/*
 * On Start, registers five menus with the GameEditor singleton in the order listed, taking each
 * menu from its static instance.
 */
using zaltanix.gameeditor;
using zaltanix.game.ui;
using UnityEngine;
namespace zaltanix.game {
	public class GameEditorRegister : MonoBehaviour {
		void Start() {
			GameEditor editor = GameEditor.instance;
			editor.RegisterMenu(TestUIGameEditorMenu.instance);
			editor.RegisterMenu(TestUIGameEditorMenu2.instance);
			editor.RegisterMenu(CoreServerGameEditorMenu.instance);
			editor.RegisterMenu(InAppGameEditorMenu.instance);
			editor.RegisterMenu(PlayerInfoGameEditorMenu.instance);
		}
	}
}
