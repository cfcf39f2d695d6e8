/*
 * Starts the process-window program under the configured install path, passing the message as its
 * command line, and returns that process's id once it is idle for input.
 */
using System.Windows.Forms;

using Calleria.Tools.Common;
using System.Diagnostics;

namespace Calleria.Tools.Common
{
    public static class DORREZOExtendedMessage
    {
        public static int ShowWindow(string message)
        {
            CalleriaSoft.Common.GlobalVariables.ReadINI();
            using (Process p = Process.Start(CalleriaSoft.Common.GlobalVariables.installpath + @"\Bin\Calleria.ProcessWindow.exe", message))
            {
                p.WaitForInputIdle();
                return p.Id;
            }
        }


    }
}
