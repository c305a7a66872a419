using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    /// <summary>
    /// Exchanges resources as an in-game offer says.
    /// </summary>
    public class CallInGame : CallSessionBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;

        public string inGame { set { AddParameter("inGame", value); } }

        public CallInGame()
        {
            command = "InGame/Buy";
        }
    }
}
