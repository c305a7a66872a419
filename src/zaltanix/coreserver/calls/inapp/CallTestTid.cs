namespace zaltanix.coreserver.calls.inapp
{
    /// <summary>
    /// Asks whether a transaction id is one the server gave this player.
    /// </summary>
    public class CallTestTid : CallSessionBase
    {
        public bool v;

        public string tid { set { AddParameter("tid", value); } }

        public CallTestTid()
        {
            command = "InApp/TestTid";
        }
    }
}
