/*
 * Marks a skill result as REGULAR or CRITICAL.
 */
namespace Zaltanix.Rings.Gameplay.Skill
{
	public enum SkillResultIsCritical
	{
		REGULAR,
		CRITICAL
	}
}
