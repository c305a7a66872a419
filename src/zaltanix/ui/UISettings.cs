using UnityEngine;

namespace zaltanix.ui
{
    /// <summary>
    /// The settings asset of the user interface, bound for the scene's menus.
    /// </summary>
    [CreateAssetMenu(fileName = "UISettings", menuName = "Zaltanix/UISettings")]
    public class UISettings : ScriptableObject
    {
    }
}
