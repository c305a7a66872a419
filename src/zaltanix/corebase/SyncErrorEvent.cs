using Zaltanix.Messaging;

namespace zaltanix.corebase
{
    /// <summary>
    /// Sent when the local data and the server's disagree.
    /// </summary>
    public class SyncErrorEvent : IMessageBusEvent
    {
        public int errorCode;

        public SyncErrorEvent()
        {
        }

        public SyncErrorEvent(int errorCode)
        {
            this.errorCode = errorCode;
        }
    }
}
