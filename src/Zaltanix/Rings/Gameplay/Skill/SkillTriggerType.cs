/*
 * Events that can trigger a skill, from hits and criticals to deaths, turns and battle start.
 */
namespace Zaltanix.Rings.Gameplay.Skill
{
	public enum SkillTriggerType
	{
		SKILL,
		CRITICAL,
		REC_CRITICAL,
		HIT,
		REC_HIT,
        DEAD,
        TURN,
        BATTLE_START,
        HIT_FAIL,
        REC_HIT_FAIL,
        ENEMY_DEAD,
        TEAM_DEAD,
    }
}
