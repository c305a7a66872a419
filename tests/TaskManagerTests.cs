/*
 * Runs the TestTaskManager and TestTaskManagerCacheable integration scenes and requires each to
 * end in Success.
 */
using Host;
using UnityTest;
using Xunit;

public class TaskManagerTests
{
	[Fact]
	public void TasksRunInDependencyOrder()
	{
		Assert.Equal(TestResultState.Success, IntegrationTests.Run(typeof(TestTaskManager)));
	}

	[Fact]
	public void CompletedTasksThatAskNotToRunAgainAreSkipped()
	{
		Assert.Equal(TestResultState.Success, IntegrationTests.Run(typeof(TestTaskManagerCacheable)));
	}
}
