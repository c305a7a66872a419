/*
 * Comparison operators: less, more, and their or-equal forms.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum TYPE_OPERATOR
	{
		LESS,
		MORE,
		LESS_OR_EQUAL,
		MORE_OR_EQUAL
	}
}
