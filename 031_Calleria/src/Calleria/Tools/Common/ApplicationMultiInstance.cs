/*
 * Detects whether another copy of this program is running by counting the processes that share the
 * current process's name.
 */
using System.Diagnostics;

namespace Calleria.Tools.Common
{
    public static class ApplicationMultiInstance
    {
        public static bool isRunning()
        {
            string processName = Process.GetCurrentProcess().ProcessName;
            if (processName.Contains(".vshost")) return false;
            // The count includes this process, so 2 or more means another copy is running.
            int count = Process.GetProcessesByName(processName).Length;
            if (count > 1)
            {
                return true;
            }
            else
                return false;
        }
    }
}
