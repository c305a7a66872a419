namespace Zaltanix.Rings.Gameplay.Skill
{
	/// <summary>
	/// What raising a skill past a tier costs: amount[i] of the item resources[i], where "ELEMENT"
	/// in an item id stands for the character's element.
	/// </summary>
	public class SkillLevelUpCost
	{
		public string id;
		public string[] resources = new string[0];
		public int[] amount = new int[0];
	}
}
