using System;
using UnityEngine;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// The server's clock: the time the last login reported, advanced by the time the game has run
    /// since, so that the device's own clock plays no part.
    /// </summary>
    public class ServerTimeController
    {
        private DateTime _serverTime = DateTime.UtcNow;
        private float _receivedAt = Time.realtimeSinceStartup;

        public void SetServerTimestamp(long timestamp)
        {
            _serverTime = DateTimeOffset.FromUnixTimeSeconds(timestamp).UtcDateTime;
            _receivedAt = Time.realtimeSinceStartup;
        }

        public DateTime GetServerTime()
        {
            return _serverTime.AddSeconds(Time.realtimeSinceStartup - _receivedAt);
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
