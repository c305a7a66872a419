using Zaltanix.Messaging;

namespace zaltanix.corebase
{
    /// <summary>
    /// Sent when a call has changed the player's objects, so that their warehouses are built again.
    /// </summary>
    public class EventRefreshWarehouses : IMessageBusEvent
    {
    }
}
