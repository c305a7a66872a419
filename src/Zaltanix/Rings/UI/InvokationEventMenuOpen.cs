using Zaltanix.Messaging;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Sent when the summon menu is opened.
	/// </summary>
	public struct InvokationEventMenuOpen : IMessageBusEvent
	{
	}
}
