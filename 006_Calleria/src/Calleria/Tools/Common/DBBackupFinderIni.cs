/*
 * Records, and reads back, the last backup folder and the time it was written for each kind of
 * backup, kept in a dbbackupfinder.ini file. write stores a Path key and a DateTime key in a
 * section named after the enum value. read returns one row per section. Both use the same six
 * section names, which is how read finds what write stored.
 */
using System;
using System.Collections.Generic;

namespace Calleria.Tools.Common
{
    public class DBBackupFinderIni
    {
        /// <summary>
        /// The file is placed under common().getInstallPath(), while read takes its folder as an
        /// argument, so callers must pass that same folder for both to use one file. An enum value
        /// that matches none of the six cases writes nothing.
        /// </summary>
        public static void write(BackupIniSectionName bisn, string backuppath)  
        {

            string filePath = new Calleria.Tools.Common.common().getInstallPath() + "\\dbbackupfinder.ini";
            IniFile ini = new IniFile(filePath);
            switch(bisn)
            {
                case BackupIniSectionName.Auto :
                    {
                        ini.Write("Path", backuppath, "Auto");
                        // DateTime.Now.ToString() uses the current culture's format, so the stored
                        // text depends on the regional settings of the machine that wrote it.
                        ini.Write("DateTime",System.DateTime.Now.ToString(),"Auto");   
                        break;
                    }
                case BackupIniSectionName.AppExit:
                    {
                        ini.Write("Path", backuppath, "AppExit");
                        ini.Write("DateTime", System.DateTime.Now.ToString(), "AppExit");   
                        break;
                    }
                case BackupIniSectionName.IISServer :
                    {
                        ini.Write("Path", backuppath, "IISServer");
                        ini.Write("DateTime", System.DateTime.Now.ToString(), "IISServer");   
                        break;
                    }
                case BackupIniSectionName.Manual:
                    {
                        ini.Write("Path", backuppath, "Manual");
                        ini.Write("DateTime", System.DateTime.Now.ToString(), "Manual");   
                        break;
                    }
                case BackupIniSectionName.MelteLor:
                    {
                        ini.Write("Path", backuppath, "MelteLor");
                        ini.Write("DateTime", System.DateTime.Now.ToString(), "MelteLor");   
                        break;
                    }
                case BackupIniSectionName.Download:
                    {
                        ini.Write("Path", backuppath, "Download");
                        ini.Write("DateTime", System.DateTime.Now.ToString(), "Download");   
                        break;
                    }
            } 
        }
        /// <summary>
        /// Each row is { section name, Path value, DateTime value }, always in the order Auto,
        /// AppExit, IISServer, Manual, MelteLor, Download, whatever the file holds. The values are
        /// passed through as ini.Read returns them.
        /// </summary>
        public static List<object[]> read(string installpath)
        {
            List<object[]> insert = new List<object[]>();
            string filePath = installpath + "\\dbbackupfinder.ini";
            IniFile ini = new IniFile(filePath);

            insert.Add(new object[] { "Auto", ini.Read("Path","Auto"), ini.Read("DateTime","Auto") });
            insert.Add(new object[] { "AppExit", ini.Read("Path","AppExit"), ini.Read("DateTime","AppExit") });
            insert.Add(new object[] { "IISServer", ini.Read("Path","IISServer"), ini.Read("DateTime","IISServer") });
            insert.Add(new object[] { "Manual", ini.Read("Path","Manual"), ini.Read("DateTime","Manual") });
            insert.Add(new object[] { "MelteLor", ini.Read("Path", "MelteLor"), ini.Read("DateTime", "MelteLor") });
            insert.Add(new object[] { "Download", ini.Read("Path", "Download"), ini.Read("DateTime", "Download") });
            return insert;
        }
    }
}
