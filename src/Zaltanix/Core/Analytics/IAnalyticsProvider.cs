/*
 * Destination that analytics error events are sent to.
 */
namespace Zaltanix.Core.Analytics
{
    public interface IAnalyticsProvider
    {
        void SendEvent(ErrorEvent errorEvent);
    }
}
