using zaltanix.core.model.character;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A character the player has: its progress towards the next level, its inventories, and how
	/// many times it has evolved.
	/// </summary>
	public class RingsCharacterDynamicModel : CharacterDynamicModel
	{
		public float percent_xp;
		public int evolution;
		public string[] inventories = new string[0];

		public RingsCharacterDynamicModel() { }
	}
}
