using zaltanix.corebase.user;
using Zaltanix.Rings.Calls.Arena;

namespace Zaltanix.Rings.Base
{
	public class RingsUserModel : UserModel
	{
		/// <summary>
		/// The character whose portrait is the player's avatar.
		/// </summary>
		public string avatar_character;

		/// <summary>
		/// The player's arena defense, as rivals see it; null until one is set.
		/// </summary>
		public ArenaRival arena_defense;
	}
}
