/*
 * Two tasks that count their runs in static counters; only the first sets dontRunAgain, and
 * TestTaskManagerCacheable compares the counts.
 */
using zaltanix.taskmanager;

public class TestTaskCacheable : Task
{
    protected override void DoStart()
    {
        // Set on every run, before the counter goes up.
        dontRunAgain = true;

        taskRuns++;

        this.Complete();
    }

    public static int taskRuns;
}

namespace zaltanix.taskmanager
{
    public class TestTaskCacheableDefault : Task
    {
        protected override void DoStart()
        {
            taskRuns++;

            this.Complete();
        }

        public static int taskRuns;
    }
}
