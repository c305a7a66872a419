using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// An arena call for the logged-in user; the reply brings the player and the game data it
	/// changed.
	/// </summary>
	public abstract class CallArenaBase : CallSessionBase
	{
		[Inject(Id = "localplayer")]
		public UserModel player;
		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;
	}
}
