/*
 * Task that records its own completion in a static array and sets a static failed flag if any
 * dependency had not yet recorded completion when it started.
 */
using UnityEngine;

using zaltanix.taskmanager;

public class TestTask : Task
{
    public int taskId;
    public static bool failed;

    protected override void DoStart()
    {
        // Marks itself before checking dependencies; taskId must be 0 to 3 because the array has
        // four slots.
        taskCompleted[taskId] = true;
        for (int i = 0; i < this.dependencies.Length; ++i)
        {
            Task dependency = this.dependencies[i];
            // Each dependency must carry a TestTask component, since its taskId is read from
            // there.
            bool result = taskCompleted[dependency.GetComponent<TestTask>().taskId];
            if (result == false)
            {
                failed = true;
                break;
            }
        }

        // Completes even after setting failed, so the manager still finishes booting.
        this.Complete();
    }

    public static bool[] taskCompleted = new bool[4];
}
