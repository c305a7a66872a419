namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Makes a new guest user on this device and logs it in.
    /// </summary>
    public class CallUserRegister : CallUserLogin
    {
        public string device { set { AddParameter("device", value); } }
        public string country { set { AddParameter("country", value); } }

        public CallUserRegister()
        {
            command = "User/Register";
        }
    }
}
