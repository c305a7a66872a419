using UnityEngine;

namespace zaltanix.game
{
    [CreateAssetMenu(fileName = "GameSettings", menuName = "Zaltanix/GameSettings")]
    public class GameSettings : ScriptableObject
    {
        /// <summary>
        /// The store page that a forced update sends the player to.
        /// </summary>
        public string URL_GOOGLE_PLAY = "market://details?id=com.zaltanix.game";
    }
}
