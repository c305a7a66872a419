using zaltanix.coreserver.calls;
using Zaltanix.Rings.Base;
using Zenject;

namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// Gets a rival's defending characters, read into a game model of the rival's own.
	/// </summary>
	public class CallArenaPrepareBattle : CallArenaBase
	{
		[Inject]
		public RingsGameDynamicModel rival;

		public CallArenaPrepareBattle()
		{
			command = "Arena/PrepareBattle";
		}

		public string rivalId { set { AddParameter("rival", value); } }

		public class Factory : CallCreator<CallArenaPrepareBattle>
		{
		}
	}
}
