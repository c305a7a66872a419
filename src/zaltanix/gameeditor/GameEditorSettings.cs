/*
 * An editor UI settings asset holding two sets of sizes, one for desktop and one for mobile.
 * EnableMobileUI or EnableDesktopUI chooses which set every size property reads. Until one of them
 * runs, the selection holds its default value.
 */
using Zaltanix.Core.Game;
using UnityEngine;

namespace zaltanix.gameeditor
{
    [CreateAssetMenu(fileName = "GameEditorSettings", menuName = "Zaltanix/Game Editor Settings")]
    public class GameEditorSettings : ScriptableObject
    {
        [SerializeField]
        PlatformGameEditorSettings desktopUI;
        
        [SerializeField]
        PlatformGameEditorSettings mobileUI;

        /// <summary>
        /// This is not serialized, so the chosen platform is not saved in the asset and must be
        /// chosen again after each load.
        /// </summary>
        protected PlatformGameEditorSettings _currentPlatformSettings;

        public PlatformGameEditorSettings currentPlatformSettings => _currentPlatformSettings;
        
        /// <summary>
        /// These values are read at call time, so switching platforms changes every size at once.
        /// </summary>
        public int menuBarHeight => _currentPlatformSettings.menuBarHeight;

        public int menuBarPadding => _currentPlatformSettings.menuBarPadding;

        public int menuBarButtonWidth => _currentPlatformSettings.menuBarButtonWidth;
        
        public int menuWidth => _currentPlatformSettings.menuWidth;

        public int menuHeight => _currentPlatformSettings.menuHeight;

        public int menuButtonW => _currentPlatformSettings.menuButtonW;

        public int menuY => _currentPlatformSettings.menuY;

        public int fontSize => _currentPlatformSettings.fontSize;

        public int toggleSize => _currentPlatformSettings.toggleSize;

        public void EnableMobileUI()
        {
            _currentPlatformSettings = mobileUI;
        }
        public void EnableDesktopUI()
        {
            _currentPlatformSettings = desktopUI;
        }
    }
}
