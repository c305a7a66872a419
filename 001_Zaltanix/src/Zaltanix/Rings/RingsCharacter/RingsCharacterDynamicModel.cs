using zaltanix.core.model.character;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A character the player has: its progress towards the next level and its inventories.
	/// </summary>
	public class RingsCharacterDynamicModel : CharacterDynamicModel
	{
		public float percent_xp;
		public string[] inventories = new string[0];

		public RingsCharacterDynamicModel() { }
	}
}
