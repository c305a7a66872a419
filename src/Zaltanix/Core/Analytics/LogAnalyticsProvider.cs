using UnityEngine;

namespace Zaltanix.Core.Analytics
{
    /// <summary>
    /// Reports analytics events to the log.
    /// </summary>
    public class LogAnalyticsProvider : IAnalyticsProvider
    {
        public void SendEvent(ErrorEvent errorEvent)
        {
            Debug.LogWarning("Analytics " + errorEvent.severity + ": " + errorEvent.name + " " + errorEvent.description);
        }
    }
}
