using System;

namespace zaltanix.gameeditor
{
    /// <summary>
    /// The game editor's layout sizes, in pixels, for one kind of platform.
    /// </summary>
    [Serializable]
    public class PlatformGameEditorSettings
    {
        public int menuBarHeight;
        public int menuBarPadding;
        public int menuBarButtonWidth;
        public int menuWidth;
        public int menuHeight;
        public int menuButtonW;
        public int menuY;
        public int fontSize;
        public int toggleSize;
    }
}
