// Stand-in for the Windows shell's "open" of a document or folder, what Process.Start(file) does on Windows: the program
// registered for the file's type opens it, Explorer a folder. Mono 6.8 on Linux never reaches the desktop's opener for
// them (Process.Start throws "Access denied" for any file that is not a program, "Cannot find the specified file" for a
// folder), so there the file is handed to xdg-open, the freedesktop opener (package xdg-utils); '\' in the path is
// taken as the directory separator, as on Windows. Without xdg-open it throws as Windows does when no program is
// registered for the type.
using System;
using System.Diagnostics;
using System.IO;

namespace PrjPrinter
{
    static class ShellOpen
    {
        public static void Start(string fileName)
        {
            if (Environment.OSVersion.Platform != PlatformID.Unix)
            {
                Process.Start(fileName);
                return;
            }
            ProcessStartInfo info = new ProcessStartInfo("xdg-open", "\"" + Path.GetFullPath(fileName.Replace('\\', '/')) + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            using (Process opener = Process.Start(info))
            {
                opener.StandardInput.Close();
            }
        }
    }
}
