using UnityEngine;

namespace zaltanix.taskmanager
{
    /// <summary>
    /// One loading step: the task manager starts it once all its dependencies have completed.
    /// </summary>
    public abstract class Task : MonoBehaviour
    {
        public Task[] dependencies = new Task[0];

        /// <summary>
        /// Set by a task that, once completed, is skipped by later StartTasks calls.
        /// </summary>
        public bool dontRunAgain;

        public bool started { get; private set; }
        public bool completed { get; private set; }

        private TaskManager _manager;

        public bool CanStart()
        {
            foreach (Task dependency in dependencies)
                if (!dependency.completed)
                    return false;
            return true;
        }

        public void Run(TaskManager manager)
        {
            _manager = manager;
            started = true;
            completed = false;
            DoStart();
        }

        public void ResetState()
        {
            started = false;
            completed = false;
        }

        protected abstract void DoStart();

        protected void Complete()
        {
            completed = true;
            if (_manager != null)
                _manager.OnTaskCompleted();
        }
    }
}
