/*
 * Times work from the moment an instance is created and passes the start, end and elapsed time to
 * Log.WritePerformanceLog.
 */
using System;
using Calleria.Tools.Common;

namespace Calleria.Tools.Common
{
    public class Performance
    {
        Log pv_log = new Log();

        /// <summary>
        /// Set once at construction, so each later call reports the time since creation, not since
        /// the previous call.
        /// </summary>
        DateTime startTime = DateTime.Now;

        public void writePerformanceLog(string className, string methodName, string message)
        {
            DateTime endTime = DateTime.Now;
            TimeSpan interval = endTime - startTime;
            pv_log.WritePerformanceLog(className, methodName, startTime, endTime, interval, message);
        }
    }
}
