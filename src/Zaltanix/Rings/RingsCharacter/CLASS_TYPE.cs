/*
 * Character classes; NONE is -1, so SLIME starts at zero.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum CLASS_TYPE
	{
		NONE = -1,
		SLIME,
		VALKYRIA,
		GOLEM,
		BEHOLDER,
		BIRD,
		TIGER,
	}
}
