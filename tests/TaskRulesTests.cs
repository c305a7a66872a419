/*
 * Builds a TaskManager with two child tasks that finish only when Finish is called, with Second
 * depending on First. StartTasks starts only tasks whose dependencies have completed. Completing
 * First starts Second at once, and bootCompleted stays false until every task has completed.
 */
using Host;
using UnityEngine;
using Xunit;
using zaltanix.taskmanager;

public class TaskRulesTests
{
	/// <summary>Completes only when the test says so, as a task waiting on the server does.</summary>
	private class PendingTask : Task
	{
		public bool ran;

		protected override void DoStart() { ran = true; }

		public void Finish() { Complete(); }
	}

	[Fact]
	public void ATaskThatCompletesLaterHoldsItsDependentsAndTheBoot()
	{
		Engine.Reset();
		var manager = Game.Create<TaskManager>("Manager");
		var first = Game.CreateChild<PendingTask>(manager, "First");
		var second = Game.CreateChild<PendingTask>(manager, "Second");
		second.dependencies = new Task[] { first };

		manager.StartTasks();
		Assert.True(first.ran);
		Assert.False(second.ran);
		Assert.False(manager.bootCompleted);

		first.Finish();
		Assert.True(second.ran);
		Assert.False(manager.bootCompleted);

		second.Finish();
		Assert.True(manager.bootCompleted);
	}
}
