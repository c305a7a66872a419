// Stand-in for UnityEngine's keyboard input and immediate-mode GUI: no key is pressed, no GUI button clicked and no text typed, as on a device with a touch screen only.
namespace UnityEngine
{
	public enum KeyCode { A }

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

		public static void EndScrollView() { }

		public static void BeginHorizontal() { }

		public static void EndHorizontal() { }

		public static void Label(string text) { }

		public static bool Button(string text) { return false; }

		public static string TextField(string text) { return text; }
	}
}
