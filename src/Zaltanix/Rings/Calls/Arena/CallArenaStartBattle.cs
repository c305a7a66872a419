using zaltanix.coreserver.calls;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// Starts the battle against a rival, for an arena ticket.
	/// </summary>
	public class CallArenaStartBattle : CallArenaBase
	{
		public CallArenaStartBattle()
		{
			command = "Arena/StartBattle";
		}

		public string rivalId { set { AddParameter("rival", value); } }

		public class Factory : CallCreator<CallArenaStartBattle>
		{
		}
	}
}
