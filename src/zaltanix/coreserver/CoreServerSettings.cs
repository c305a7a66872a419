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
        /// <summary>
        /// The service that tells the player's country from the address the request comes from.
        /// </summary>
        public string geoIpURL;
        /// <summary>
        /// The secret that requests are signed with, shared with the server.
        /// </summary>
        public string signKey;
        public string session = "";
        /// <summary>
        /// Ignores the cached static data, so login reloads every section.
        /// </summary>
        public bool forceReloadCrc;
    }
}
