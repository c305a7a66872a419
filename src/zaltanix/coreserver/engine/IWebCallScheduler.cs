/*
 * Scheduler contract: AddRequest takes calls, GetNextCallToProcess hands out the next one, and
 * Clear resets.
 */
using UnityEngine;

namespace zaltanix.coreserver.engine
{
  public interface IWebCallScheduler
  {
    void AddRequest(calls.CallBase callToEnqueue);
    calls.CallBase GetNextCallToProcess();
		void Clear();
  }
}
