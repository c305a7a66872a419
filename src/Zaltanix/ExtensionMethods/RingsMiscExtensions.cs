using System;
using System.Collections.Generic;

namespace Zaltanix.ExtensionMethods
{
	/// <summary>
	/// Small formatting helpers of the Rings screens.
	/// </summary>
	public static class RingsMiscExtensions
	{
		public enum TIME_UNIT
		{
			SECOND,
			MINUTE,
			HOUR,
			DAY
		}

		private static readonly string[] unitSuffixes = { "s", "m", "h", "d" };
		private static readonly long[] unitSeconds = { 1, 60, 3600, 86400 };

		/// <summary>
		/// The span in units from _largest down to _smallest, such as "1d 2h 5m"; at most _maxUnits of
		/// them (all when negative), leaving out those that are zero when _skipZeros.
		/// </summary>
		public static string ToUnits(this TimeSpan _span, int _maxUnits, TIME_UNIT _smallest, TIME_UNIT _largest, bool _skipZeros)
		{
			long rest = Math.Max(0L, (long)_span.TotalSeconds);
			List<string> parts = new List<string>();
			for (int unit = (int)_largest; unit >= (int)_smallest && parts.Count != _maxUnits; unit--)
			{
				long amount = rest / unitSeconds[unit];
				rest -= amount * unitSeconds[unit];
				if (amount > 0 || !_skipZeros || (unit == (int)_smallest && parts.Count == 0))
				{
					parts.Add(amount + unitSuffixes[unit]);
				}
			}
			return string.Join(" ", parts);
		}
	}
}
