/*
 * Takes a log message, its stack trace and its Unity LogType for filtering.
 */
using UnityEngine;

namespace zaltanix.kernel
{
	public interface ILogFilter
	{
		void FilterLog(string logString, string stack, LogType type);
	}
}
