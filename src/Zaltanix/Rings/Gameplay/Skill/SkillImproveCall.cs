using Newtonsoft.Json;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using Zenject;

namespace Zaltanix.Rings.Gameplay.Skill
{
	/// <summary>
	/// Raises a character's skill one level, paid with the tier's items from the MEMORIES
	/// inventory; the reply brings the character and the items left.
	/// </summary>
	public class SkillImproveCall : CallSessionBase
	{
		[Inject(Id = "localplayer")]
		public UserModel player;
		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		public SkillImproveCall()
		{
			command = "SkillService/ImproveSkill";
		}

		[JsonIgnore]
		public string CharacterId { set { AddParameter("character_id", value); } }

		[JsonIgnore]
		public string SkillID { set { AddParameter("skill_id", value); } }

		[JsonIgnore]
		public int Time { set { AddParameter("time", value.ToString()); } }
	}
}
