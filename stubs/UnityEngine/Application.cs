// Stand-in for UnityEngine.Application.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { English, Spanish, French, German, Italian, Portuguese, Unknown }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static bool isEditor { get { return false; } }

		/// <summary>
		/// Always LinuxPlayer here, and internetReachability always reports a local network,
		/// whatever the machine.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string version = "1.0";

		public static SystemLanguage systemLanguage = SystemLanguage.English;

		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static int targetFrameRate = 30;

		public static string dataPath { get { return AppContext.BaseDirectory; } }

		public static string persistentDataPath { get { return Path.Combine(Path.GetTempPath(), "zaltanix"); } }

		/// <summary>No browser here: says which page would open.</summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }

		/// <summary>
		/// Only prints: the process keeps running, unlike Unity's player, which exits.
		/// </summary>
		public static void Quit() { Console.WriteLine("Application quit"); }
	}
}

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "device-" + System.Environment.MachineName; } }
	}
}
