namespace Zaltanix.Rings.Calls.Arena
{
	/// <summary>
	/// A character of an arena team: its template, its id with its owner, its level and rarity.
	/// </summary>
	public class ArenaRivalCharacter
	{
		public string staticId;
		public string dynamicId;
		public int level;
		public int rarity;
	}
}
