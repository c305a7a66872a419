using System.Collections.Generic;

namespace Zaltanix.Rings.Gameplay.Skill
{
	/// <summary>
	/// The skills of one fighter in battle.
	/// </summary>
	public class SkillsCollection
	{
		public SkillsCollection(List<RingsSkillModel> skills)
		{
			Skills = skills;
		}

		public List<RingsSkillModel> Skills { get; private set; }

		/// <summary>
		/// The skill with that id, or null.
		/// </summary>
		public RingsSkillModel GetSkillById(string id)
		{
			return Skills.Find(skill => skill.Id == id);
		}

		public List<RingsSkillModel> GetPassiveSkills()
		{
			return Skills.FindAll(skill => skill.IsPassiveSkill);
		}

		/// <summary>
		/// One turn passes for every skill's cooldown.
		/// </summary>
		public void DecreaseCoolDown()
		{
			foreach (RingsSkillModel skill in Skills)
			{
				skill.DecreaseCooldownTurn();
			}
		}
	}
}
