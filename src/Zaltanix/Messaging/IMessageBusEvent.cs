namespace Zaltanix.Messaging
{
    /// <summary>
    /// What is sent on the message bus; subscribers are keyed by the event's type.
    /// </summary>
    public interface IMessageBusEvent
    {
    }
}
