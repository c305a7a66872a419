/*
 * Selects any buff, any debuff, or a specific selection.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum TYPE_BUFF_SELECTION
	{
		ANY_BUFF,
		ANY_DEBUFF,
		SELECTION
	}
}
