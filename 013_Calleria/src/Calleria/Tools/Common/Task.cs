/*
 * Reports whether a process with exactly the given name is running, using ProcessName without the
 * .exe extension; matching is case-sensitive and any failure counts as not running.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace Calleria.Tools.Common
{
    public class Task
    {
        public Boolean taskList(String processName)
        {
            try
            {
                Boolean processNameFound = false;
                var process = Process.GetProcesses().Where(p => p.ProcessName == processName).FirstOrDefault();

                if (process != null)
                {
                    processNameFound = true;
                }

                return processNameFound;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
