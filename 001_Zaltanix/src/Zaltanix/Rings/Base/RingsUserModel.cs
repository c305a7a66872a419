using zaltanix.corebase.user;

namespace Zaltanix.Rings.Base
{
	public class RingsUserModel : UserModel
	{
		/// <summary>
		/// The character whose portrait is the player's avatar.
		/// </summary>
		public string avatar_character;
	}
}
