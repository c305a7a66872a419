/*
 * Elements numbered from zero; MAX equals 5, the count before it.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum ELEMENT_TYPE
	{
		NONE = -1,
		FIRE,
		WATER,
		NATURE,
		LIGHT,
		DARKNESS,
		MAX
	}

}
