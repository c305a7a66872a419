/*
 * Character roles; NONE is explicitly 0, so DPS is 1.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum ROL_TYPE
	{
		NONE = 0,
		DPS,
		SUPPORT,
		TANK_HP,
		TANK_DEF,
		HEALER,
		AOE,
		ASSASIN
	}
}
