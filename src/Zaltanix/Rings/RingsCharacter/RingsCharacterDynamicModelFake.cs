namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// The data of a character made up in the game for a battle rather than owned by the player.
	/// </summary>
	public class RingsCharacterDynamicModelFake : RingsCharacterDynamicModel
	{
		public RingsCharacterDynamicModelFake(string id, string templateId)
		{
			this.id = id;
			this.templateId = templateId;
		}
	}
}
