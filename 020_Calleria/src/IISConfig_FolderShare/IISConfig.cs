using System;
using System.Diagnostics;
using System.IO;

namespace Calleria.IISConfig_FolderShare
{
    /// <summary>
    /// IIS site and application pool control through IIS's command-line tool (%windir%\system32\inetsrv\appcmd.exe);
    /// where IIS is not installed the tool is missing and the call throws, as the callers expect.
    /// Called members only; other programs add theirs to this partial class.
    /// </summary>
    public static partial class IISConfig
    {
        static string appcmd
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"inetsrv\appcmd.exe"); }
        }

        static void runAppcmd(string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(appcmd, arguments);
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardError = true;
            using (Process process = Process.Start(startInfo))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exception(error.Trim().Equals("") ? "appcmd " + arguments + " failed." : error.Trim());
                }
            }
        }

        /// <summary>Stops and starts the site.</summary>
        public static void reStartIISSite(string siteName)
        {
            runAppcmd("stop site /site.name:\"" + siteName + "\"");
            runAppcmd("start site /site.name:\"" + siteName + "\"");
        }

        /// <summary>Recycles the application pool of the site (same name as the site).</summary>
        public static void reStartIISApplicationPool(string siteName)
        {
            runAppcmd("recycle apppool /apppool.name:\"" + siteName + "\"");
        }

        /// <summary>The same restart through the command shell: the application pool (true) or the site (false).</summary>
        public static void reStartIISSiteCMD(string siteName, bool applicationPool)
        {
            string arguments = applicationPool
                ? "stop apppool /apppool.name:\"" + siteName + "\" & \"" + appcmd + "\" start apppool /apppool.name:\"" + siteName + "\""
                : "stop site /site.name:\"" + siteName + "\" & \"" + appcmd + "\" start site /site.name:\"" + siteName + "\"";
            ProcessStartInfo startInfo = new ProcessStartInfo("cmd.exe", "/c \"\"" + appcmd + "\" " + arguments + "\"");
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            using (Process process = Process.Start(startInfo))
            {
                process.WaitForExit();
            }
        }
    }
}
