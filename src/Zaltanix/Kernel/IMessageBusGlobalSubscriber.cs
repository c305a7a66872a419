using Zaltanix.Messaging;

namespace Zaltanix.Kernel
{
    /// <summary>
    /// The project-wide bus as the game's systems see it; it is the same bus as IMessageBus.
    /// </summary>
    public interface IMessageBusGlobalSubscriber : IMessageBus
    {
    }
}
