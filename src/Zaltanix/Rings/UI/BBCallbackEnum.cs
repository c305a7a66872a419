/*
 * Callback kinds: SHOW_INFO, MOVE, UPGRADE and ARENA.
 */
namespace Zaltanix.Rings.UI
{
	public enum BBCallbackEnum
	{
		SHOW_INFO,
		MOVE,
		UPGRADE,
		ARENA,
	}
}
