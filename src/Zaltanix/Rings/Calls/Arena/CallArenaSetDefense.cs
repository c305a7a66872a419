using zaltanix.coreserver.calls;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// Makes the characters given, comma-joined ids, the player's arena defense.
	/// </summary>
	public class CallArenaSetDefense : CallArenaBase
	{
		public CallArenaSetDefense()
		{
			command = "Arena/SetDefense";
		}

		public string characters { set { AddParameter("characters", value); } }

		public class Factory : CallCreator<CallArenaSetDefense>
		{
		}
	}
}
