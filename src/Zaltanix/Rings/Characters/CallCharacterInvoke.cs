using Newtonsoft.Json;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Rings.Characters
{
	/// <summary>
	/// Summons the character of a template from its fragments; the reply brings the new character
	/// and the fragments left.
	/// </summary>
	public class CallCharacterInvoke : CallSessionBase
	{
		[Inject(Id = "localplayer")]
		public UserModel player;
		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		public CallCharacterInvoke()
		{
			command = "CharacterService/InvokeCharacter";
		}

		[JsonIgnore]
		public int Time { set { AddParameter("time", value.ToString()); } }

		[JsonIgnore]
		public string Id { set { AddParameter("id", value); } }
	}
}
