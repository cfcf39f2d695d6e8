using System;
using System.IO;

namespace GarreDor.Common
{
    /// <summary>
    /// Tells whether the running program belongs to a sub-application installed in its own
    /// folder, named after the sub-application (for example ...\Calleria_Server\Bin\x.exe),
    /// rather than to the primary installation. ApplicationName and InstallationPath are ""
    /// for the primary installation. With setGlobalVariables the sub-application becomes
    /// GlobalVariables.SubApplicationName / SubApplicationInstallationPath for ReadINI.
    /// </summary>
    public partial class SubApplicationInstallationPath
    {
        public string ApplicationName { get; private set; }
        public string InstallationPath { get; private set; }

        public SubApplicationInstallationPath(bool setGlobalVariables)
        {
            ApplicationName = "";
            InstallationPath = "";

            string folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            if (Path.GetFileName(folder).Equals("Bin", StringComparison.OrdinalIgnoreCase))
            {
                folder = Path.GetDirectoryName(folder);
            }

            GlobalVariables.SubApplicationPropertiesName subApplication;
            if (Enum.TryParse(Path.GetFileName(folder), true, out subApplication)
                && Enum.IsDefined(typeof(GlobalVariables.SubApplicationPropertiesName), subApplication)
                && subApplication != GlobalVariables.SubApplicationPropertiesName.None)
            {
                ApplicationName = subApplication.ToString();
                InstallationPath = folder;
                if (setGlobalVariables)
                {
                    GlobalVariables.SubApplicationName = subApplication;
                    GlobalVariables.SubApplicationInstallationPath = folder;
                }
            }
        }
    }
}
