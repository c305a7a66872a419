using System.Globalization;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Buys with the premium resource what a resource lacks to reach that part of its capacity.
    /// </summary>
    public class CallUserFillWarehouse : CallSessionBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;

        public string resource { set { AddParameter("resource", value); } }
        public float percentage { set { AddParameter("percentage", value.ToString(CultureInfo.InvariantCulture)); } }

        public CallUserFillWarehouse()
        {
            command = "User/FillWarehouse";
        }
    }
}
