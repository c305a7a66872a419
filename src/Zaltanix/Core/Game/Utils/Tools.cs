using UnityEngine;

namespace Zaltanix.Core.Game.Utils
{
    /// <summary>
    /// Small helpers for building views from prefabs.
    /// </summary>
    public static class Tools
    {
        /// <summary>
        /// Clones the prefab and returns its component of that type, or null when its root has none.
        /// </summary>
        public static T Instantiate<T>(GameObject prefab) where T : Component
        {
            return Object.Instantiate(prefab).GetComponent<T>();
        }
    }
}
