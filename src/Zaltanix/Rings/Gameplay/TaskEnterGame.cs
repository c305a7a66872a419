/*
 * A task that sets the splash screen's progress to zero, calls its enter-button handler as if the
 * button had been pressed, then completes at once.
 */
using zaltanix.game.ui;
using zaltanix.taskmanager;

namespace Zaltanix.Rings.Gameplay
{
    public class TaskEnterGame : Task
    {
        public SplashScreen splashScreen;
        protected override void DoStart()
        {
            splashScreen.SetProgress(0);
            splashScreen.OnEnterButtonClick();
            Complete();
        }
    }
}
