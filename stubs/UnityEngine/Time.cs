// Stand-in for UnityEngine.Time: game time advances by a fixed step each frame, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The fixed step of one frame, in seconds.</summary>
		public const float Step = 0.05f;

		public static int frameCount { get; private set; }

		public static float time { get { return frameCount * Step; } }

		public static float unscaledTime { get { return time; } }

		public static float realtimeSinceStartup { get { return time; } }

		public static float timeSinceLevelLoad { get { return time; } }

		public static float timeScale = 1f;

		public static float deltaTime { get { return Step * timeScale; } }

		public static float unscaledDeltaTime { get { return Step; } }

		public static float fixedDeltaTime = 0.02f;

		internal static void Advance() { frameCount++; }

		internal static void Reset()
		{
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
