// Stand-in for UnityEngine.Time: game time advances by a fixed step each frame, scaled by timeScale, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The fixed step of one frame, in seconds.</summary>
		public const float Step = 0.05f;

		public static int frameCount { get; private set; }

		private static double _time;

		public static float time { get { return (float)_time; } }

		public static float unscaledTime { get { return frameCount * Step; } }

		public static float realtimeSinceStartup { get { return unscaledTime; } }

		public static float timeSinceLevelLoad { get { return time; } }

		public static float timeScale = 1f;

		public static float deltaTime { get { return Step * timeScale; } }

		public static float unscaledDeltaTime { get { return Step; } }

		public static float fixedDeltaTime = 0.02f;

		internal static void Advance()
		{
			frameCount++;
			_time += Step * timeScale;
		}

		internal static void Reset()
		{
			frameCount = 0;
			_time = 0;
			timeScale = 1f;
		}
	}
}
