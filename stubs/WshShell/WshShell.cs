using System;
using System.IO;
using System.Text;

// Stands in for the Windows Script Host shell COM object (IWshRuntimeLibrary.WshShell, ProgID WScript.Shell) that
// DesktopShortcut uses to make desktop shortcuts. Only the members called: CreateShortcut and the shortcut's
// properties and Save. Save writes the shortcut as a freedesktop launcher text file at the shortcut path.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        /// <summary>A shortcut object for the .lnk path; nothing is written until Save.</summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    class WshShortcut : IWshShortcut
    {
        readonly string fullName;

        public WshShortcut(string fullName)
        {
            this.fullName = fullName;
            Arguments = "";
            Description = "";
            IconLocation = "";
            TargetPath = "";
            WorkingDirectory = "";
        }

        public string Arguments { get; set; }
        public string Description { get; set; }
        public string IconLocation { get; set; }
        public string TargetPath { get; set; }
        public string WorkingDirectory { get; set; }

        public void Save()
        {
            string folder = Path.GetDirectoryName(fullName);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("[Desktop Entry]");
            sb.AppendLine("Type=Application");
            sb.AppendLine("Name=" + Path.GetFileNameWithoutExtension(fullName));
            sb.AppendLine("Comment=" + Description);
            sb.AppendLine("Exec=" + (TargetPath + " " + Arguments).Trim());
            sb.AppendLine("Path=" + WorkingDirectory);
            sb.AppendLine("Icon=" + IconLocation);
            File.WriteAllText(fullName, sb.ToString());
        }
    }
}
