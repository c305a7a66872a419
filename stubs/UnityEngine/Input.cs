// Stand-in for UnityEngine's keyboard input: no key is pressed, as on a device with a touch screen only.
namespace UnityEngine
{
	public enum KeyCode { A }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return false; }
	}
}
