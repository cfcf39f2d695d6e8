using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using GarreDor.Common;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// The service pack's PATCHCONFIG.INI in the Bin folder, as the maintenance tools use it: the programs that
    /// must be closed (CHECK_EXE) or are ended (TASKKILL), the application services stopped and started around
    /// the work (STOP_START_SERVICE), and the programs run after it (POST_EXECUTE_EXE ..., APPPATH = install
    /// folder, arguments in braces). The tool's own program is left out of the checks.
    /// </summary>
    public class PatchConfigINI
    {
        private IniParser _parser;

        public PatchConfigINI(string binPath)
        {
            _parser = new IniParser(binPath + @"\PATCHCONFIG.INI");
        }

        /// <summary>
        /// False (and lists them to the user) when a CHECK_EXE program other than ownProcessName is running.
        /// </summary>
        public bool CheckFileisClosed(string ownProcessName)
        {
            string apppath = string.Empty;
            foreach (string key in _parser.EnumSection("CHECK_EXE"))
            {
                string exename = _parser.GetSetting("CHECK_EXE", key).Replace(".EXE", "").Replace(".exe", "");
                if (!exename.Equals(ownProcessName, StringComparison.OrdinalIgnoreCase) && systemAPI.IsProcessOpen(exename))
                {
                    apppath = apppath.Length.Equals(0) ? exename : apppath + Environment.NewLine + exename;
                }
            }
            if (apppath.Length > 0)
            {
                MessageBox.Show("Following Application still Open, Please Close the Application then proceed" + Environment.NewLine + apppath, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>Ends every running TASKKILL program except ownProcessName.</summary>
        public void fourceKillProcess(string ownProcessName)
        {
            foreach (string key in _parser.EnumSection("TASKKILL"))
            {
                string exename = _parser.GetSetting("TASKKILL", key).Replace(".EXE", "").Replace(".exe", "");
                if (exename.Equals(ownProcessName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                foreach (Process process in Process.GetProcessesByName(exename))
                {
                    process.Kill();
                }
            }
        }

        /// <summary>Starts (true) or stops (false) the STOP_START_SERVICE services.</summary>
        public void StopStartServiceProcess(bool serviceIsStart)
        {
            foreach (string key in _parser.EnumSection("STOP_START_SERVICE"))
            {
                systemAPI.WindowsService(_parser.GetSetting("STOP_START_SERVICE", key), serviceIsStart ? systemAPI.serviceAction.start : systemAPI.serviceAction.stop);
            }
        }

        /// <summary>Runs the programs of a section (APPPATH\X.EXE{ARGS}) without waiting.</summary>
        public void fileExecuteStartProcess(string sectionName, string installPath)
        {
            foreach (string key in _parser.EnumSection(sectionName))
            {
                string filepath = _parser.GetSetting(sectionName, key);
                string pathofdll = filepath.ToUpper().Replace("APPPATH", installPath).Replace("SYSTEMPATH", systemAPI.GetSystemDirectory());
                string argument = "";
                int ind = pathofdll.IndexOf("{");
                if (ind > 0)
                {
                    argument = pathofdll.Substring(ind).Replace("{", "").Replace("}", "");
                    pathofdll = pathofdll.Substring(0, ind);
                }
                ProcessStartInfo startinfo = new ProcessStartInfo();
                startinfo.FileName = pathofdll;
                startinfo.Arguments = argument;
                startinfo.WorkingDirectory = Path.GetDirectoryName(pathofdll);
                startinfo.CreateNoWindow = true;
                Process.Start(startinfo);
            }
        }
    }
}
