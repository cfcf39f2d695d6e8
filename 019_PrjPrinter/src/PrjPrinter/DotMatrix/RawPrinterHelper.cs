using System;
using System.Diagnostics;
using System.IO;

namespace DotMatrix
{
    /// <summary>
    /// Sends a prepared dot-matrix file (text with printer escape codes) to a printer as a raw job,
    /// untouched by any driver. The print spooler here is CUPS: the file goes to "lp -o raw".
    /// </summary>
    public static class RawPrinterHelper
    {
        public static bool SendFileToPrinter(string szPrinterName, string szFileName)
        {
            try
            {
                if (!File.Exists(szFileName))
                {
                    return false;
                }
                ProcessStartInfo info = new ProcessStartInfo("lp", "-d \"" + szPrinterName + "\" -o raw -t \"" + Path.GetFileName(szFileName) + "\" \"" + szFileName + "\"");
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                info.RedirectStandardError = true;
                using (Process process = Process.Start(info))
                {
                    process.StandardOutput.ReadToEnd();
                    process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
