/*
 * Integration test for task ordering. DoTest finds the manager by GameObject name, resets
 * TestTask's static flags, starts the tasks and waits in a coroutine until the manager reports
 * boot completion. It passes only if all four tasks marked themselves complete and no task found a
 * dependency unfinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using zaltanix.taskmanager;

[IntegrationTest.DynamicTest("TestTasks")]
[IntegrationTest.Timeout(2)]
public class TestTaskManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DoTest();
    }

    public ITaskManager taskManager;

    public void DoTest()
    {
        // Requires a scene object named exactly "TestTaskManager" that has an ITaskManager
        // component.
        taskManager = GameObject.Find("TestTaskManager").GetComponent<ITaskManager>();

        // The static state would otherwise keep values from an earlier run in the same session.
        for (int i = 0; i < TestTask.taskCompleted.Length; ++i)
            TestTask.taskCompleted[i] = false;

        TestTask.failed = false;
        taskManager.StartTasks();
        StartCoroutine(WaitForTasksAndTest());
    }

    IEnumerator WaitForTasksAndTest()
    {
        // Polls once per frame; if boot never completes, the test ends on its Timeout(2) limit.
        while (!taskManager.bootCompleted)
            yield return null;

        bool tasksCompleted = true;
        for (int i = 0; i < TestTask.taskCompleted.Length; ++i)
        {
            if (!TestTask.taskCompleted[i])
            {
                tasksCompleted = false;
                break;
            }
        }

        // bootCompleted is already true once the loop exits, so the result rests on the failed
        // flag and the completion array.
        if (taskManager.bootCompleted && !TestTask.failed && tasksCompleted)
            IntegrationTest.Pass();
        else
            IntegrationTest.Fail();
    }
}
