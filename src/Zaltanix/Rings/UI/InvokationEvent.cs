using Zaltanix.Messaging;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Sent when a summoned hero has been shown.
	/// </summary>
	public struct InvokationEvent : IMessageBusEvent
	{
	}
}
