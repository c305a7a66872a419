/*
 * Converts a DateTime to whole Unix seconds by subtracting the ticks at 1970-01-01.
 */
using zaltanix.corebase;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;

public class TestUtil
{
    public static long UnixTimestampFromDateTime(DateTime date)
    {
        long unixTimestamp = date.Ticks - new DateTime(1970, 1, 1).Ticks;
        // Integer division truncates toward zero, so 90.9 seconds after the epoch gives 90, and
        // times before 1970 give negative results.
        unixTimestamp /= TimeSpan.TicksPerSecond;
        return unixTimestamp;
    }
}
