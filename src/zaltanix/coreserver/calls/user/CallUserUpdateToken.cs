namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Tells the server the device's push token and language.
    /// </summary>
    public class CallUserUpdateToken : CallSessionBase
    {
        public string language { set { AddParameter("language", value); } }
        public string token { set { AddParameter("token", value); } }

        public CallUserUpdateToken()
        {
            command = "User/UpdateToken";
        }
    }
}
