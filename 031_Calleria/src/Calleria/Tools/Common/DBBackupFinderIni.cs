/*
 * Records the last folder and time of each kind of backup in dbbackupfinder.ini, one section per
 * kind, and reads every kind back as rows. write finds the file through common().getInstallPath(),
 * while read takes the install folder from its caller, so both must name the same folder for a
 * reader to see what was written.
 */
using System;
using System.Collections.Generic;

namespace Calleria.Tools.Common
{
    public class DBBackupFinderIni
    {
        /// <summary>
        /// Each BackupIniSectionName value writes Path and DateTime into the section of the same
        /// name. A value not listed here writes nothing. DateTime is stored as
        /// DateTime.Now.ToString(), which is text in the current culture's format.
        /// </summary>
        public static void write(BackupIniSectionName bisn, string backuppath)
        {
            string iniPath = new common().getInstallPath() + "\\dbbackupfinder.ini";
            IniFile iniFile = new IniFile(iniPath);
            if (bisn == BackupIniSectionName.Auto)
            {
                iniFile.Write("Path", backuppath, "Auto");
                iniFile.Write("DateTime", System.DateTime.Now.ToString(), "Auto");
            }
            else if (bisn == BackupIniSectionName.AppExit)
            {
                iniFile.Write("Path", backuppath, "AppExit");
                iniFile.Write("DateTime", System.DateTime.Now.ToString(), "AppExit");
            }
            else if (bisn == BackupIniSectionName.IISServer)
            {
                iniFile.Write("Path", backuppath, "IISServer");
                iniFile.Write("DateTime", System.DateTime.Now.ToString(), "IISServer");
            }
            else if (bisn == BackupIniSectionName.Manual)
            {
                iniFile.Write("Path", backuppath, "Manual");
                iniFile.Write("DateTime", System.DateTime.Now.ToString(), "Manual");
            }
            else if (bisn == BackupIniSectionName.MelteLor)
            {
                iniFile.Write("Path", backuppath, "MelteLor");
                iniFile.Write("DateTime", System.DateTime.Now.ToString(), "MelteLor");
            }
            else if (bisn == BackupIniSectionName.Download)
            {
                iniFile.Write("Path", backuppath, "Download");
                iniFile.Write("DateTime", System.DateTime.Now.ToString(), "Download");
            }
        }

        /// <summary>
        /// Returns six rows in a fixed order: Auto, AppExit, IISServer, Manual, MelteLor, Download.
        /// Each row is { section name, Path, DateTime } as IniFile.Read returns them, so what a
        /// missing key gives depends on IniFile.
        /// </summary>
        public static List<object[]> read(string installpath)
        {
            List<object[]> data = new List<object[]>();
            string iniPath = installpath + "\\dbbackupfinder.ini";
            IniFile iniFile = new IniFile(iniPath);

            data.Add(new object[] { "Auto", iniFile.Read("Path", "Auto"), iniFile.Read("DateTime", "Auto") });
            data.Add(new object[] { "AppExit", iniFile.Read("Path", "AppExit"), iniFile.Read("DateTime", "AppExit") });
            data.Add(new object[] { "IISServer", iniFile.Read("Path", "IISServer"), iniFile.Read("DateTime", "IISServer") });
            data.Add(new object[] { "Manual", iniFile.Read("Path", "Manual"), iniFile.Read("DateTime", "Manual") });
            data.Add(new object[] { "MelteLor", iniFile.Read("Path", "MelteLor"), iniFile.Read("DateTime", "MelteLor") });
            data.Add(new object[] { "Download", iniFile.Read("Path", "Download"), iniFile.Read("DateTime", "Download") });

            return data;
        }
    }
}
