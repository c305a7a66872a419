using zaltanix.coreserver.calls;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// Gets new rivals for the player's arena.
	/// </summary>
	public class CallArenaRefreshRivals : CallArenaBase
	{
		public CallArenaRefreshRivals()
		{
			command = "Arena/RefreshRivals";
		}

		public class Factory : CallCreator<CallArenaRefreshRivals>
		{
		}
	}
}
