/*
 * Sends the session-bound request that spends the premium resource on an amount of one resource,
 * with the amount passed as its int text. The nested Factory lets the container make a fresh call
 * each time one is needed.
 */
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Buys an amount of a resource with the premium resource.
    /// </summary>
    public class CallUserConvertResource : CallSessionBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;

        public string resource { set { AddParameter("resource", value); } }
        public int amount { set { AddParameter("amount", value.ToString()); } }

        public CallUserConvertResource()
        {
            command = "User/ConvertResource";
        }

        public class Factory : CallCreator<CallUserConvertResource>
        {
        }
    }
}
