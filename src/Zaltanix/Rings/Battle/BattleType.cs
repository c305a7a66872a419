/*
 * Two battle kinds, CAMPAING and ARENA, for Zaltanix.Rings.Battle.
 */
namespace Zaltanix.Rings.Battle
{
	public enum BattleType
	{
		CAMPAING,
		ARENA
	}
}
