/*
 * Whether a skill result applies EVERY_TURN or only ONCE.
 */
namespace Zaltanix.Rings.Gameplay.Skill
{
	public enum SkillResultApplyMode
	{
		EVERY_TURN,
		ONCE
	}
}
