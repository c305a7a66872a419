// Stand-in for Behavior Designer's tasks: the nodes of a behavior tree.
namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { Failure, Success, Running }

	/// <summary>A node the tree runs once per tick; a task with children runs them itself.</summary>
	public abstract class Task
	{
		/// <summary>The tree running the task, set before each run, to read its shared variables.</summary>
		public BehaviorTree Owner { get; internal set; }

		public abstract TaskStatus OnUpdate();
	}
}
