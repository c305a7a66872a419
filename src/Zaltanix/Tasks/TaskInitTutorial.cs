using zaltanix.taskmanager;

namespace Zaltanix.Tasks
{
    /// <summary>
    /// Loading step of the tutorial; while the tutorial runs, the menus hold back what it guides.
    /// No tutorial flow is loaded here, so none runs and the flag is cleared.
    /// </summary>
    public class TaskInitTutorial : Task
    {
        public static bool TutorialRunnig;

        protected override void DoStart()
        {
            TutorialRunnig = false;
            Complete();
        }
    }
}
