/*
 * Marks a skill result as SUCCESS or FAILED.
 */
namespace Zaltanix.Rings.Gameplay.Skill
{
	public enum SkillResultSuccess
	{
		SUCCESS,
		FAILED
	}
}
