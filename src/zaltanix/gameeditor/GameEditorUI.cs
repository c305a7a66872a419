using UnityEngine;

namespace zaltanix.gameeditor
{
    /// <summary>
    /// Layout helpers shared by the game editor's menus.
    /// </summary>
    public static class GameEditorUI
    {
        /// <summary>
        /// Draws a section's heading, a button that opens or closes it, and returns whether it is
        /// open; EndCollapse ends the section whatever the answer.
        /// </summary>
        public static bool StartCollapse(string label, bool open)
        {
            if (GUILayout.Button((open ? "- " : "+ ") + label))
            {
                return !open;
            }
            return open;
        }

        /// <summary>
        /// Leaves a blank line under the section.
        /// </summary>
        public static void EndCollapse()
        {
            GUILayout.Label(string.Empty);
        }

        /// <summary>
        /// A labelled text field; returns the text as edited.
        /// </summary>
        public static string TextField(string label, string value)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(label);
            string text = GUILayout.TextField(value);
            GUILayout.EndHorizontal();
            return text;
        }
    }
}
