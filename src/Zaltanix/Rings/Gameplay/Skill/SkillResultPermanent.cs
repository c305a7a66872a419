/*
 * Marks a skill result as PERMANENT or NOT_PERMANENT.
 */
namespace Zaltanix.Rings.Gameplay.Skill
{
	public enum SkillResultPermanent
	{
		PERMANENT,
		NOT_PERMANENT
	}
}
