using Zaltanix.Messaging;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// Asks the battle to give the fighter with characterId the next turn.
	/// </summary>
	public class MessageEventExtraTurn : IMessageBusEvent
	{
		public string characterId;
	}
}
