using System;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// The server's clock, as the last login reported it.
    /// </summary>
    public class ServerTimeController
    {
        private TimeSpan _offset = TimeSpan.Zero;

        public void SetServerTimestamp(long timestamp)
        {
            _offset = DateTimeOffset.FromUnixTimeSeconds(timestamp).UtcDateTime - DateTime.UtcNow;
        }

        public DateTime GetServerTime()
        {
            return DateTime.UtcNow + _offset;
        }

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC.
        /// </summary>
        public int GetServerTimestamp()
        {
            return (int)new DateTimeOffset(GetServerTime()).ToUnixTimeSeconds();
        }
    }
}
