namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// Asks the server to answer with the text it is sent; tells that the server is there.
    /// </summary>
    public class CallEcho : CallBase
    {
        public string voice { set { AddParameter("voice", value); } }

        public CallEcho()
        {
            command = "Test/Echo";
        }
    }
}
