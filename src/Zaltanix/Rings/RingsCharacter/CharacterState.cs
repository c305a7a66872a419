/*
 * Character life state, separating deaths during the current skill from other deaths.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum CharacterState
	{
		ALIVE,
		DEAD,
		DEAD_IN_CURRENT_SKILL
	}
}
