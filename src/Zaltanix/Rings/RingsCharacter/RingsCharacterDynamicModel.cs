using System.Collections.Generic;
using zaltanix.core.model.character;
using Zaltanix.Rings.Gameplay.Skill;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A character the player has: its progress towards the next level, its inventories, and how
	/// many times it has evolved, and its skills' levels.
	/// </summary>
	public class RingsCharacterDynamicModel : CharacterDynamicModel
	{
		public float percent_xp;
		public int evolution;
		public string[] inventories = new string[0];
		public List<SkillDynamicModel> skills = new List<SkillDynamicModel>();

		public RingsCharacterDynamicModel() { }

		/// <summary>
		/// The character's state of that skill; null when it has none.
		/// </summary>
		public SkillDynamicModel GetSkillByID(string id)
		{
			return skills.Find(skill => skill.id == id);
		}
	}
}
