// The host's part of Unity Test Tools: runs one integration test in the scene it names.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class IntegrationTests
	{
		private static Type _running;

		/// <summary>Loads the test's scene with the test in it and runs frames until it passes, fails or times out.</summary>
		public static UnityTest.TestResultState Run(Type test)
		{
			Engine.Reset();
			Game.CreateProjectContext();
			SceneBuilders.Register();
			_running = test;
			IntegrationTest.Begin();
			float timeout = test.GetCustomAttribute<IntegrationTest.TimeoutAttribute>()?.Timeout ?? 5f;
			SceneManager.LoadScene(test.GetCustomAttribute<IntegrationTest.DynamicTestAttribute>().SceneName);
			Engine.Frame();
			if (!Engine.RunUntil(() => IntegrationTest.Result != UnityTest.TestResultState.Inconclusive, timeout))
				IntegrationTest.Fail("Timeout after " + timeout + " s");
			_running = null;
			return IntegrationTest.Result;
		}

		/// <summary>Puts the running test's object into the scene being built.</summary>
		public static void AddRunningTest()
		{
			if (_running != null)
				new GameObject(_running.Name).AddComponent(_running);
		}
	}
}
