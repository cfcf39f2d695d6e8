/*
 * Records and reports where the latest database backup of each kind was written, using a
 * dbbackupfinder.ini file. write stores a backup path and the current local time as Path and
 * DateTime entries, paired with the name of the given BackupIniSectionName value. read returns one
 * array of name, stored path and stored time for each of six fixed names. Both methods must use
 * the same six names and the same folder for read to find what write stored.
 */
using System;
using System.Collections.Generic;

namespace Calleria.Tools.Common
{
    public class DBBackupFinderIni
    {
        /// <summary>
        /// The file sits in the folder returned by getInstallPath. An enum value that matches none
        /// of the six branches writes nothing. DateTime.Now.ToString() uses the current culture's
        /// format, so anything that parses the stored time needs that same culture.
        /// </summary>
        public static void write(BackupIniSectionName bisn, string backuppath)
        {
            String file_name = new common().getInstallPath() + @"\dbbackupfinder.ini";
            IniFile INI = new IniFile(file_name);
            if (bisn == BackupIniSectionName.Auto)
            {
                INI.Write("Path", backuppath, "Auto");
                INI.Write("DateTime", DateTime.Now.ToString(), "Auto");
            }
            else if (bisn == BackupIniSectionName.AppExit)
            {
                INI.Write("Path", backuppath, "AppExit");
                INI.Write("DateTime", DateTime.Now.ToString(), "AppExit");
            }
            else if (bisn == BackupIniSectionName.IISServer)
            {
                INI.Write("Path", backuppath, "IISServer");
                INI.Write("DateTime", DateTime.Now.ToString(), "IISServer");
            }
            else if (bisn == BackupIniSectionName.Manual)
            {
                INI.Write("Path", backuppath, "Manual");
                INI.Write("DateTime", DateTime.Now.ToString(), "Manual");
            }
            else if (bisn == BackupIniSectionName.MelteLor)
            {
                INI.Write("Path", backuppath, "MelteLor");
                INI.Write("DateTime", DateTime.Now.ToString(), "MelteLor");
            }
            else if (bisn == BackupIniSectionName.Download)
            {
                INI.Write("Path", backuppath, "Download");
                INI.Write("DateTime", DateTime.Now.ToString(), "Download");
            }
        }

        /// <summary>
        /// Returns six rows in a fixed order: Auto, AppExit, IISServer, Manual, MelteLor, Download.
        /// Each row is { name, Path value, DateTime value }, taken as INI.Read returns them. Names
        /// that were never written are still included.
        /// </summary>
        public static List<object[]> read(string installpath)
        {
            List<object[]> list = new List<object[]>();

            // The caller supplies the folder here, while write takes it from getInstallPath, so
            // both must name the same folder.
            String file_name = installpath + @"\dbbackupfinder.ini";
            IniFile INI = new IniFile(file_name);

            list.Add(new object[] { "Auto", INI.Read("Path", "Auto"), INI.Read("DateTime", "Auto") });
            list.Add(new object[] { "AppExit", INI.Read("Path", "AppExit"), INI.Read("DateTime", "AppExit") });
            list.Add(new object[] { "IISServer", INI.Read("Path", "IISServer"), INI.Read("DateTime", "IISServer") });
            list.Add(new object[] { "Manual", INI.Read("Path", "Manual"), INI.Read("DateTime", "Manual") });
            list.Add(new object[] { "MelteLor", INI.Read("Path", "MelteLor"), INI.Read("DateTime", "MelteLor") });
            list.Add(new object[] { "Download", INI.Read("Path", "Download"), INI.Read("DateTime", "Download") });

            return list;
        }
    }
}
