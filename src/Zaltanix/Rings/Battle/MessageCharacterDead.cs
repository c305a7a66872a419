using Zaltanix.Messaging;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// Sent when a fighter has died and left the turn order.
	/// </summary>
	public class MessageCharacterDead : IMessageBusEvent
	{
		public RingsBattleCharacterController character;

		public MessageCharacterDead(RingsBattleCharacterController character)
		{
			this.character = character;
		}
	}
}
