/*
 * Maintenance helpers for the mserver install: recursive file and folder deletion, version checks
 * against a fixed minimum, finding and silently running a service pack executable, and listing
 * server locations from mserver.ini. MinimumVersion is the one shared value.
 * checkSetupIniAppVersion compares against it directly, and checkServicePackExtractFolder and
 * checkServicePackFile do so through checkMinimumVersion before they look for files.
 * mServerIniSetting is the item type that loadServerLocationName returns.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace Calleria.Tools.Common
{
    public static class mServer
    {
        /// <summary>
        /// Versions are compared as doubles, so "3001.5" counts as newer than this value and
        /// "3001.48" as older.
        /// </summary>
        static double MinimumVersion = 3001.49;

        /// <summary>
        /// This method parameter gor delete whole folder 
        /// </summary>
        /// <param name="DirectoryName"></param> name of internal directory
        public static void DeleteAllFolder(string DirectoryName)
        {
            // Deletes depth-first: this folder's files, then each subfolder through a recursive
            // call, then this folder, which Directory.Delete removes only when it is empty. File
            // errors are ignored, so a file that can't be deleted leaves its folder non-empty, and
            // that Directory.Delete throws. A missing DirectoryName throws from GetDirectories.
            try
            {
                DirectoryInfo di = new DirectoryInfo(DirectoryName);
                try
                {
                    // Array.ForEach stops at the first file that can't be deleted, so the files
                    // after it in this folder stay as well.
                    Array.ForEach(Directory.GetFiles(di.FullName), path => { File.Delete(path); });
                }
                catch { }
                foreach (DirectoryInfo subDirectory in di.GetDirectories())
                {
                    DeleteAllFolder(subDirectory.FullName);
                }
                if (Directory.Exists(DirectoryName))
                {
                    Directory.Delete(DirectoryName);
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Clears every file in DirectoryName and all its subfolders but keeps the folder tree.
        /// File errors are ignored as in DeleteAllFolder, while a missing folder throws from
        /// GetDirectories.
        /// </summary>
        public static void DeleteAllFilesWithSubFolderFiles(string DirectoryName)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(DirectoryName);
                try
                {
                    Array.ForEach(Directory.GetFiles(di.FullName), path => { File.Delete(path); });
                }
                catch { }
                foreach (DirectoryInfo subDirectory in di.GetDirectories())
                {
                    DeleteAllFilesWithSubFolderFiles(subDirectory.FullName);
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// This Method delete files which are in the specified Directory 
        /// </summary>
        /// <param name="DirectoryName"></param> name of internal directory
        public static void DeleteAllFiles(string DirectoryName)
        {
            try
            {
                // Only top-level files are removed. Every exception is swallowed, including a
                // missing directory, so callers get no sign of failure.
                Array.ForEach(Directory.GetFiles(DirectoryName), path => { File.Delete(path); });
            }
            catch { }
        }

        /// <summary>
        /// Delete file method 
        /// </summary>
        /// <param name="FileName"></param> name of file
        public static void DeleteFile(string FileName)
        {
            try
            {
                // File.Delete does not throw when the file does not exist, so a missing file is
                // not an error here.
                File.Delete(FileName);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Here AppVersion Check-In SetupConfig.ini
        /// Service Pack apply have setup config Version Update.
        /// Mserver Version also need update.
        /// </summary>
        public static void checkSetupIniAppVersion(string mServerInstallPath)
        {
            // Reads AppVersion in section InstallSettings of SetupConfig.ini under
            // mServerInstallPath.
            string AppVersion = SetupConfigIni.read(mServerInstallPath, "AppVersion", "InstallSettings");
            AppVersion = AppVersion == null ? "0" : AppVersion.Equals("") ? "0" : AppVersion;
            if (Convert.ToDouble(AppVersion) < MinimumVersion)
            {
                throw new Exception("Service pack not apply properly.");
            }
        }

        /// <summary>
        /// Because Now Readers, Acc Master, Employee Master, Login Setting, GYCT
        /// These are SYSTEM ID, so if Btree Data Reader i.e. Mserver 
        /// Minimum or Lower Version
        /// Give Warning Take Backup of All Table 
        /// Clear User data's
        /// Import All Above Table Again
        /// Like Last Time We Face issue with GYCT.
        /// </summary>
        public static void checkMinimumVersion(string version)
        {
            // For example, "3001.48" throws, while "3001.49" and "3002" pass.
            if (Convert.ToDouble(version) < MinimumVersion)
            {
                throw new Exception("Need minimum version " + MinimumVersion.ToString() + ", Apply the service pack in server then try again.");
            }
        }

        /// <summary>
        /// Extract Service Pack Folder 
        /// </summary>
        public static string checkServicePackExtractFolder(string mServerInstallPath, string version)
        {            
            //1. Check Minimum Version
            checkMinimumVersion(version);

            string ServicePackExe = "";
            // Both the ServicePack folder and its PATCHCONFIG.INI must exist; otherwise the result
            // is "".
            if (Directory.Exists(mServerInstallPath + "\\ServicePack") && File.Exists(mServerInstallPath + "\\ServicePack\\PATCHCONFIG.INI"))
            {
                GarreDor.Common.IniParser mserverIniSidebarDefaultDBMIParserFile = new GarreDor.Common.IniParser(mServerInstallPath + "\\ServicePack\\PATCHCONFIG.INI");
                string SelectedVersion = mserverIniSidebarDefaultDBMIParserFile.GetSetting("AppSettings", "Version");
                // The packaged executable is returned only when the given version is not newer
                // than Version in section AppSettings. Version 3001.50 against 3002 returns the
                // path; 3003 against 3002 returns "".
                if (Convert.ToDouble(version) <= Convert.ToDouble(SelectedVersion))
                {
                    ServicePackExe = mServerInstallPath + "\\ServicePack\\Bin\\Calleria.ServicePack.exe";
                }
            }

            return ServicePackExe;
        }


        public static string checkServicePackFile(string BaseInstallPath,string version)
        {
            //1. Check Minimum Version
            checkMinimumVersion(version);

            // Looks for "<version>.exe" first in DownloadServicePack, then in
            // DownloadBackupServicePack; version 3001.50 looks for "3001.50.exe".
            string DownloadServicePackPath = BaseInstallPath + "\\DownloadServicePack";
            string ServicePackExe = DownloadServicePackPath + "\\" + version + ".exe";

            if (!File.Exists(ServicePackExe))
            {
                DownloadServicePackPath = BaseInstallPath + "\\DownloadBackupServicePack";
                ServicePackExe = DownloadServicePackPath + "\\" + version + ".exe";
                if (!File.Exists(ServicePackExe))
                {
                    ServicePackExe = "";
                }
            }

            // Returns the first path found, or "" when neither file exists.
            if (File.Exists(ServicePackExe))
                return ServicePackExe;
            else
                return "";            
        }

        public static void ServicePackExtract(string ServicePackExe, string mServerFolder)
        {
            // Runs the executable through the shell and blocks until it exits. A missing file
            // throws, with the path in the message.
            if (File.Exists(ServicePackExe))
            {
                ProcessStartInfo proc = new ProcessStartInfo();
                proc.UseShellExecute = true;
                proc.WorkingDirectory = Directory.GetCurrentDirectory();
                proc.FileName = ServicePackExe;

                // On systems other than XP, the "runas" verb asks for elevation; on XP the
                // executable starts without it.
                if (!osInfo.isXPSystem())
                {
                    proc.Verb = "runas";
                }

                // Tells the executable to run silently and to use mServerFolder; the folder is
                // quoted so a path with spaces stays one argument.
                proc.Arguments = " /SILENT /mserver /DIR=\"" + mServerFolder + "\"";
                proc.ErrorDialog = false;
                proc.CreateNoWindow = false;
                proc.WindowStyle = ProcessWindowStyle.Hidden;
                Process p = Process.Start(proc);
                p.WaitForExit();
            }
            else
            {
                throw new Exception("Service Pack File Not Found In " + ServicePackExe);
            }
        }

        /// <summary>
        /// Server Location List
        /// </summary>
        public static ArrayList loadServerLocationName()
        {
            try
            {
                ArrayList aryServerLocationName = new ArrayList();
                // The "<<New>>" item with key "0" is added first, so a missing mserver.ini returns
                // a list holding only this item.
                aryServerLocationName.Add(new mServerIniSetting("0", "<<New>>", ""));

                GarreDor.Common.GlobalVariables.ReadINI();
                // mserver.ini is looked up in the install path that the ReadINI call just above
                // loads.
                string mServerIniPath = GarreDor.Common.GlobalVariables.installpath + "\\mserver.ini";

                if (File.Exists(mServerIniPath))
                {
                    GarreDor.Common.IniParser mserverIniSidebarDefaultDBMIParserFile = new GarreDor.Common.IniParser(mServerIniPath);
                    string[] ServerLocationSectionList = mserverIniSidebarDefaultDBMIParserFile.EnumSection("ServerLocation");

                    for (int loc = 0; loc < ServerLocationSectionList.Length; loc++)
                    {
                        // Each key in section ServerLocation holds "name~path", so a value
                        // "Main~X" gives the key, "Main" and "X". Values with no "~", or with more
                        // than one, split into another count and are skipped.
                        string[] ServerLocationList = (mserverIniSidebarDefaultDBMIParserFile.GetSetting("ServerLocation", ServerLocationSectionList[loc])).Split('~');
                        if (ServerLocationList.Length.Equals(2))
                        {
                            aryServerLocationName.Add(new mServerIniSetting(ServerLocationSectionList[loc], ServerLocationList[0], ServerLocationList[1]));
                        }
                    }
                }

                return aryServerLocationName;
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }
    }

    /// <summary>
    /// Holds the key, display name and install path of one server location; the values are set only
    /// in the constructor. loadServerLocationName uses key "0" for its "&lt;&lt;New&gt;&gt;" item.
    /// </summary>
    public class mServerIniSetting
    {
        private string _Key;
        private string _ServerLocationName;
        private string _InstallPath;

        public mServerIniSetting(string mKey, string mServerLocationName, string mInstallPath)
        {
            _Key = mKey;
            _ServerLocationName = mServerLocationName;
            _InstallPath = mInstallPath;
        }

        public string Key
        {
            get
            {
                try
                {
                    return _Key;
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }
        }

        public string ServerLocationName
        {
            get
            {
                try
                {
                    return _ServerLocationName;
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }
        }

        public string InstallPath
        {
            get
            {
                try
                {
                    return _InstallPath;
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }
        }
    }
}
