/*
 * Engine contract: initialize, queue CallBase requests with AddNewCall, and stop.
 */
using UnityEngine;

namespace zaltanix.coreserver.engine
{
  public interface IWebCallEngine
  {
    void AddNewCall(calls.CallBase newCall);
    void InitEngine ();
    void Stop();
  }
}
