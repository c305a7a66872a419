// Stand-in for UnityEngine.Debug: writes to standard output; the player runs as a development build.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Always true here; Unity's player reports true only for development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Console.WriteLine(message); }

		public static void Log(object message, Object context) { Log(message); }

		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogWarning(object message, Object context) { LogWarning(message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }

		/// <summary>
		/// Printed as an error here; Unity logs it with LogType.Assert.
		/// </summary>
		public static void Assert(bool condition, string message = null)
		{
			if (!condition)
				LogError("Assertion failed: " + message);
		}

		/// <summary>Pauses the editor; the player ignores it.</summary>
		public static void Break() { }
	}
}

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }
}
