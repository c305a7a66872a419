/*
 * Declares how callers start the loading tasks and learn when every task has completed.
 */
namespace zaltanix.taskmanager
{
    public interface ITaskManager
    {
        void StartTasks();
        bool bootCompleted { get; }
    }
}
