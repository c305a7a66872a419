using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.gameeditor
{
    /// <summary>
    /// The in-game debug overlay: a bar with a button per registered menu, sized by the settings; the
    /// chosen menu is enabled and drawn under the bar until it is chosen again or another one is.
    /// </summary>
    public class GameEditor : MonoBehaviour
    {
        public static GameEditor instance { get; private set; }

        public GameEditorSettings settings;

        private readonly List<IGameEditorMenu> _menus = new List<IGameEditorMenu>();
        private IGameEditorMenu _currentMenu;

        private void Awake()
        {
            instance = this;
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                settings.EnableMobileUI();
            }
            else
            {
                settings.EnableDesktopUI();
            }
        }

        public void RegisterMenu(IGameEditorMenu menu)
        {
            _menus.Add(menu);
        }

        private void OnGUI()
        {
            IGameEditorMenu chosen = null;
            GUILayout.BeginHorizontal();
            foreach (IGameEditorMenu menu in _menus)
            {
                if (menu.showInMenuBar && GUILayout.Button(menu.name, GUILayout.Width(settings.menuBarButtonWidth), GUILayout.Height(settings.menuBarHeight)))
                {
                    chosen = menu;
                }
            }
            GUILayout.EndHorizontal();

            if (chosen != null)
            {
                SelectMenu(chosen);
            }
            if (_currentMenu != null)
            {
                _currentMenu.DrawEditor();
            }
        }

        private void OnDrawGizmos()
        {
            if (_currentMenu != null)
            {
                _currentMenu.DrawGizmos();
            }
        }

        /// <summary>
        /// Choosing the open menu again closes it.
        /// </summary>
        private void SelectMenu(IGameEditorMenu menu)
        {
            IGameEditorMenu previous = _currentMenu;
            if (previous != null)
            {
                previous.Disable();
            }
            _currentMenu = previous == menu ? null : menu;
            if (_currentMenu != null)
            {
                _currentMenu.Enable();
            }
        }
    }
}
