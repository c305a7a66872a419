/*
 * Whose turn it is: the OWN team or the ENEMY.
 */
namespace Zaltanix.Rings.RPG.TurnManager
{
	public enum TeamTurn
	{
		OWN,
		ENEMY
	}
}
