/// <summary>
/// The animations a skill plays on its caster and its targets, and the events timed within them.
/// Skill data names the animations by these values.
/// </summary>
public static class ConfigAnimation
{
	public enum ANIMATION_TYPE { NONE, ATTACK, HIT, BUFF }
	public enum TYPE_EVENT { HIT }
}
