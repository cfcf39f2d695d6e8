/*
 * Times from object creation to each writePerformanceLog call, then hands the start, end, duration
 * and message to a Log.
 */
using CommonExceptionHandler;
using System;

namespace Calleria.Tools.Common
{
    public class Performance
    {

        public void writePerformanceLog(string className, string methodName, string message)
        {

            DateTime endTime = DateTime.Now;
            TimeSpan secondsDuration = endTime - startTime;
            pv_log.WritePerformanceLog(className, methodName, startTime, endTime, secondsDuration, message);
        }

        private Log pv_log = new Log();
        /// <summary>
        /// Set once when the instance is built, so repeated calls report time since creation, not
        /// since the previous call.
        /// </summary>
        private DateTime startTime = DateTime.Now;
    }
}
