/*
 * Whether a character can currently be selected.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum CharacterSelectableState
	{
		SELECTABLE,
		NOT_SELECTABLE
	}
}
