using UnityEngine;

namespace zaltanix.coreserver
{
    /// <summary>
    /// Where the game server is, and the session that login returned.
    /// </summary>
    [CreateAssetMenu(fileName = "CoreServerSettings", menuName = "Zaltanix/CoreServerSettings")]
    public class CoreServerSettings : ScriptableObject
    {
        public string serverURL;
        public string session = "";
        /// <summary>
        /// Ignores the cached static data, so login reloads every section.
        /// </summary>
        public bool forceReloadCrc;
    }
}
