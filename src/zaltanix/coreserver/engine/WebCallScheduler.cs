using System.Collections.Generic;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
    /// <summary>
    /// Holds the queued calls; the engine sends them one at a time in the order they came.
    /// </summary>
    public class WebCallScheduler : IWebCallScheduler
    {
        private readonly Queue<CallBase> _calls = new Queue<CallBase>();

        public void AddRequest(CallBase callToEnqueue)
        {
            _calls.Enqueue(callToEnqueue);
        }

        public CallBase GetNextCallToProcess()
        {
            return _calls.Count > 0 ? _calls.Dequeue() : null;
        }

        public void Clear()
        {
            _calls.Clear();
        }
    }
}
