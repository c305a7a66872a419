/*
 * Condition sense for a check: HAVE or DONT_HAVE.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum TYPE_CONDITIONAL
	{
		HAVE,
		DONT_HAVE
	}
}
