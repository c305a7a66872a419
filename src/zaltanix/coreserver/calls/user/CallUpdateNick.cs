using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Changes the player's nick; error 900 says another player has it, 901 that the player
    /// already does.
    /// </summary>
    public class CallUpdateNick : CallSessionBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;

        public string nick { set { AddParameter("nick", value); } }

        public CallUpdateNick()
        {
            command = "User/UpdateNick";
        }
    }
}
