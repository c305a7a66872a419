using Zaltanix.Messaging;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// Sent when the end-of-battle menu shows the result.
	/// </summary>
	public class EndBattleEvent : IMessageBusEvent
	{
	}
}
