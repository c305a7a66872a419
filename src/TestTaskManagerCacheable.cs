/*
 * Checks caching of tasks by starting the same task manager twice. After each boot completes, the
 * static run counters must show that the task with dontRunAgain ran once and the default task ran
 * twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using zaltanix.taskmanager;

[IntegrationTest.DynamicTest("TestTasks")]
[IntegrationTest.Timeout(2)]
public class TestTaskManagerCacheable : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DoTest();
    }

    public ITaskManager taskManager;

    public void DoTest()
    {
        taskManager = GameObject.Find("TestTaskManagerCacheable").GetComponent<ITaskManager>();

        // Resets both static counters so earlier runs do not affect the expected counts.
        TestTaskCacheableDefault.taskRuns = TestTaskCacheable.taskRuns = 0;

        taskManager.StartTasks();
        StartCoroutine(WaitForTasksAndTest());
    }

    IEnumerator WaitForTasks()
    {
        while (!taskManager.bootCompleted)
            yield return null;
    }

    IEnumerator WaitForTasksAndTest()
    {
        // Waits for the first boot before starting the second, so the two runs never overlap.
        yield return StartCoroutine(WaitForTasks());

        taskManager.StartTasks();

        yield return StartCoroutine(WaitForTasks());

        // Expected counts: 1 for TestTaskCacheable, which sets dontRunAgain, and 2 for
        // TestTaskCacheableDefault, which does not.
        if (taskManager.bootCompleted && TestTaskCacheable.taskRuns == 1 && TestTaskCacheableDefault.taskRuns == 2)
            IntegrationTest.Pass();
        else
            IntegrationTest.Fail();
    }
}
