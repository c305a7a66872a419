using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A character of the hero list: its template, and the player's character when owned (else null).
	/// </summary>
	public class CharRarityElement
	{
		public RingsCharacterModel charModel;
		public RingsCharacterStaticModel staticModel;
	}
}
