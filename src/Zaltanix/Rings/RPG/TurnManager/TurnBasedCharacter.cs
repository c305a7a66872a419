/*
 * Contract for a turn-ordered character: an ID, agility, and a progress value that can be read and
 * set.
 */
using Zaltanix.Rings.Config;


namespace Zaltanix.Rings.RPG.TurnManager
{
	public interface TurnBasedCharacter
	{
		string ID{ get; }
		float GetAgility();
		float GetProgress();
		void SetProgress(float progress, int consumeSkill);
	}
}
