using System.Linq;
using UnityEngine;

namespace zaltanix.taskmanager
{
    /// <summary>
    /// Runs the tasks on its children in dependency order; with startOnStart it boots them itself.
    /// </summary>
    public class TaskManager : MonoBehaviour, ITaskManager
    {
        public bool startOnStart;

        private Task[] _tasks = new Task[0];
        private bool _advancing;

        public bool bootCompleted { get; private set; }

        void Start()
        {
            if (startOnStart)
                StartTasks();
        }

        /// <summary>
        /// Starts every task again, except the completed ones that asked not to run again.
        /// </summary>
        public void StartTasks()
        {
            _tasks = GetComponentsInChildren<Task>(true);
            bootCompleted = false;
            foreach (Task task in _tasks)
                if (!(task.dontRunAgain && task.completed))
                    task.ResetState();
            OnTaskCompleted();
        }

        public void OnTaskCompleted()
        {
            if (_advancing)
                return;
            _advancing = true;
            bool startedOne = true;
            while (startedOne)
            {
                startedOne = false;
                foreach (Task task in _tasks)
                    if (!task.started && !task.completed && task.CanStart())
                    {
                        task.Run(this);
                        startedOne = true;
                    }
            }
            _advancing = false;
            bootCompleted = _tasks.All(task => task.completed);
        }
    }
}
