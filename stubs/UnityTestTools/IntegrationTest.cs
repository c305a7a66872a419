// Stand-in for Unity Test Tools' IntegrationTest: the running test's first result is kept and printed.
using System;
using UnityEngine;

namespace UnityTest
{
	public enum TestResultState { Inconclusive, NotRunnable, Skipped, Ignored, Success, Failure, Error, Cancelled }
}

public static class IntegrationTest
{
	/// <summary>The result of the running test: Inconclusive until it passes or fails.</summary>
	public static UnityTest.TestResultState Result { get; private set; }

	public static string Message { get; private set; }

	/// <summary>Starts a new result, for the next test to run.</summary>
	public static void Begin()
	{
		Result = UnityTest.TestResultState.Inconclusive;
		Message = null;
	}

	public static void Pass() { Record(UnityTest.TestResultState.Success, null); }

	public static void Pass(GameObject go) { Pass(); }

	public static void Fail() { Fail("Test failed"); }

	public static void Fail(string reason) { Record(UnityTest.TestResultState.Failure, reason); }

	public static void Fail(GameObject go, string reason) { Fail(reason); }

	public static void Assert(bool condition) { Assert(condition, "Assertion failed"); }

	public static void Assert(bool condition, string message)
	{
		if (!condition)
			Fail(message);
	}

	private static void Record(UnityTest.TestResultState state, string message)
	{
		if (Result != UnityTest.TestResultState.Inconclusive)
			return;
		Result = state;
		Message = message;
		Debug.Log("IntegrationTest " + state + (message == null ? "" : ": " + message));
	}

	/// <summary>Names the scene that the test belongs to.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DynamicTestAttribute : Attribute
	{
		public string SceneName { get; }

		public DynamicTestAttribute(string sceneName) { SceneName = sceneName; }
	}

	/// <summary>Seconds the test may run before it fails.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TimeoutAttribute : Attribute
	{
		public float Timeout { get; }

		public TimeoutAttribute(float seconds) { Timeout = seconds; }
	}
}
