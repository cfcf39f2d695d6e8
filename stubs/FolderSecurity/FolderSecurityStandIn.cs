// Stand-in for Windows folder ACLs (DirectorySecurity) where there are none (Mono on Linux throws
// PlatformNotSupportedException): "Everyone full control, inherited by files and sub-folders" is the folder tree's
// permission bits for others (chmod -R o+rwX); removing that rule takes them away again (chmod -R o-rwx).
using System;
using System.Diagnostics;

namespace Calleria.Tools.Common
{
    public static class FolderSecurityStandIn
    {
        public static void EveryoneFullControl(string folderPath, bool allow)
        {
            ProcessStartInfo chmod = new ProcessStartInfo("chmod", "-R " + (allow ? "o+rwX" : "o-rwx") + " \"" + folderPath.Replace('\\', '/') + "\"");
            chmod.UseShellExecute = false;
            chmod.RedirectStandardError = true;
            using (Process process = Process.Start(chmod))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exception(error.Trim());
                }
            }
        }
    }
}
