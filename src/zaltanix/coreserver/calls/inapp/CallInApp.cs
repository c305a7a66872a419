using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.coreserver.calls.inapp
{
    /// <summary>
    /// Redeems a store purchase; the server grants its reward only for a paid receipt, or for the
    /// test purchase that the test field marks.
    /// </summary>
    public class CallInApp : CallSessionBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;

        /// <summary>
        /// The transaction id the server gave the purchase.
        /// </summary>
        public string tid;

        public string inApp { set { AddParameter("inApp", value); } }
        public string test { set { AddParameter("test", value); } }

        public CallInApp()
        {
            command = "InApp/Buy";
        }
    }
}
