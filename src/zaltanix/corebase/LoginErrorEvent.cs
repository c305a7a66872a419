using Zaltanix.Messaging;

namespace zaltanix.corebase
{
    /// <summary>
    /// Sent when the login call fails, with that call's result and error code.
    /// </summary>
    public class LoginErrorEvent : IMessageBusEvent
    {
        public int result;
        public int errorCode;

        public LoginErrorEvent(int result, int errorCode)
        {
            this.result = result;
            this.errorCode = errorCode;
        }
    }
}
