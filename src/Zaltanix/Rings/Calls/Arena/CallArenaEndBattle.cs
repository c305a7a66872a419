using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// Ends the battle against a rival, won ("1") or lost ("0"); the reply brings the loot.
	/// </summary>
	public class CallArenaEndBattle : CallArenaBase
	{
		public GachaPrizesModel[] loot;

		public CallArenaEndBattle()
		{
			command = "Arena/EndBattle";
		}

		public string rivalId { set { AddParameter("rival", value); } }
		public string win { set { AddParameter("win", value); } }

		public class Factory : CallCreator<CallArenaEndBattle>
		{
		}
	}
}
