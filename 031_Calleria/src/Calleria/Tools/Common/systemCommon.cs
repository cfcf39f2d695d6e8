/*
 * Provides process, network, file-system and registry helpers on top of excel, and common extends
 * it. getFileSizeCalculation and getTotalDriveFreeSpaceSize turn byte counts into KB, MB, GB or TB
 * rounded to two decimals, and common's disk checks call both. OldFileType sets whether the age
 * limit in SafeLastFileMoveToNewPath and deleteOldFile counts back from now in days, months or
 * years. Paths are joined with a backslash. Several methods wrap a failure in a new exception
 * whose message is the original stack trace.
 */
#pragma warning disable 168
#pragma warning disable 219
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Service Common Class
    /// </summary>
    public class systemCommon : excel
    {
        public enum OldFileType
        {
            WithInDay = 0,
            WithInMonth = 1,
            WithInYear = 2
        }

        #region excuteRunProcessAsAdministrator
        /// <summary>
        /// Starts the executable through the shell with the "runas" verb, which asks Windows for
        /// elevation, then blocks until the process exits. UseShellExecute must stay true, because
        /// verbs apply only to shell execution. errorMessage is empty on success and otherwise
        /// holds the exception message, for instance when the elevation prompt is declined.
        /// </summary>
        public void excuteRunProcessAsAdministrator(string serviceExeFullPath, string parameters, out string errorMessage)
        {
            errorMessage = "";
            try
            {
                ProcessStartInfo processInfo = new ProcessStartInfo();

                processInfo.UseShellExecute = true;
                // The working directory is this process's current directory, not the executable's
                // folder.
                processInfo.WorkingDirectory = Directory.GetCurrentDirectory();
                processInfo.FileName = serviceExeFullPath;
                processInfo.Verb = "runas";
                processInfo.Arguments = parameters;
                processInfo.ErrorDialog = false;
                processInfo.CreateNoWindow = false;
                processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process proces = Process.Start(processInfo);
                proces.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception winError)
            {
                errorMessage = winError.Message.ToString();
            }
            catch (System.Exception e)
            {
                errorMessage = e.Message.ToString();
            }
        }
        #endregion

        #region checkFielIsRunning
        /// <summary>
        /// GetProcessesByName takes the name without path or extension, so "svc" matches rather
        /// than "svc.exe". processCount receives the number of matches.
        /// </summary>
        public bool checkFielIsRunning(string processName, out int processCount)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(processName);
                processCount = processes.Length;
                if (processes.Length > 0)
                {
                    return true;
                }
                else
                {
                    return false;   
                }
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
        }
        #endregion

        #region checkValidIPAddress
        /// <summary>
        /// Returns the parsed IPv4 or IPv6 address, or null when parsing fails, because TryParse
        /// sets the out value to null on failure.
        /// </summary>
        public System.Net.IPAddress checkValidIPAddress(string ipAddress)
        {
            System.Net.IPAddress ipValue = null;
            try
            {
                if (System.Net.IPAddress.TryParse(ipAddress, out ipValue))
                {
                    switch (ipValue.AddressFamily)
                    {
                        case System.Net.Sockets.AddressFamily.InterNetwork:
                            // we have IPv4
                            break;
                        case System.Net.Sockets.AddressFamily.InterNetworkV6:
                            // we have IPv6
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
            return ipValue;
        }
        #endregion

        #region getNetwrokSystemIP
        /// <summary>
        /// "localhost", "local", "." and the empty string, in any case and with surrounding spaces,
        /// are replaced by this machine's name. The last entry of the resolved address list, in
        /// resolver order, is returned. A failed lookup, an empty list or a null name throws.
        /// </summary>
        public System.Net.IPAddress getNetwrokSystemIP(string NetworkSystemName)
        {
            try
            {
                if (NetworkSystemName.Trim().ToLower().Equals("localhost"))
                    NetworkSystemName = getCurrentSystemName();
                else if (NetworkSystemName.Trim().ToLower().Equals("local"))
                    NetworkSystemName = getCurrentSystemName();
                else if (NetworkSystemName.Trim().ToLower().Equals("."))
                    NetworkSystemName = getCurrentSystemName();
                else if (NetworkSystemName.Trim().ToLower().Equals(""))
                    NetworkSystemName = getCurrentSystemName();

                System.Net.IPHostEntry Host = System.Net.Dns.Resolve(NetworkSystemName);
                System.Net.IPAddress ip = Host.AddressList[Host.AddressList.Length - 1];
                return ip;
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
        }
        #endregion

        #region getCurrentSystemPraimaryIP
        /// <summary>
        /// Performs the same lookup for this machine's name and returns the last address in the
        /// list.
        /// </summary>
        public System.Net.IPAddress getCurrentSystemPraimaryIP()
        {
            try
            {
                string machineName = getCurrentSystemName();
                System.Net.IPHostEntry Host = System.Net.Dns.Resolve(machineName);
                System.Net.IPAddress ip = Host.AddressList[Host.AddressList.Length - 1];
                return ip;
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
        }
        #endregion

        #region getCurrentSystemName
        public string getCurrentSystemName()
        {
            return System.Environment.MachineName;
        }
        #endregion

        #region getCurrentDirectory
        /// <summary>
        /// This is the application domain's base directory, the folder assemblies are loaded from.
        /// </summary>
        public string getCurrentDirectory()
        {
            string path = System.AppDomain.CurrentDomain.BaseDirectory.ToString();
            return path;
        }
        #endregion

        #region getParentDirectory
        /// <summary>
        /// An empty argument means the application base directory. A root such as "C:\" has a null
        /// Parent, so reading FullName throws.
        /// </summary>
        public string getParentDirectory(string yourDirectory)
        {
            DirectoryInfo dirInfo = null;
            if (yourDirectory.Equals(""))
                dirInfo = new DirectoryInfo(getCurrentDirectory());
            else
                dirInfo = new DirectoryInfo(yourDirectory);
            return dirInfo.Parent.FullName;
        }
        #endregion

        #region logFileSizeCheck
        /// <summary>
        /// Rotates the log when its size in megabytes, truncated by integer division, exceeds 2. A
        /// 3,000,000-byte file counts as 2 and is kept, while 3,145,728 bytes counts as 3. Without
        /// actionFileDeleting the log is copied beside itself as Day_Month_Year_name, without
        /// leading zeros and replacing a copy from the same day. Copy errors are ignored before the
        /// delete, and any other exception, such as a missing file, is swallowed.
        /// </summary>
        public void logFileSizeCheck(string logFile, bool actionFileDeleting)
        {
            try
            {
                FileInfo objFileInfo = new FileInfo(logFile);
                long fileSize = objFileInfo.Length / 1024 / 1024;
                if (fileSize > 2)
                {
                    if (!actionFileDeleting)
                    {
                        try
                        {
                            objFileInfo.CopyTo(objFileInfo.Directory.ToString() + "\\"
                                + System.DateTime.Today.Day + "_" +
                                System.DateTime.Today.Month + "_" +
                                System.DateTime.Today.Year + "_" +
                                objFileInfo.Name, true);
                        }
                        catch (Exception) { }
                    }
                    else
                    {
                        try
                        {
                            string tempFolderName = objFileInfo.DirectoryName + "\\CopyOfLog";
                            // CopyOfLog is created when missing, and the log is copied into it
                            // every time, replacing any earlier copy.
                            if (!Directory.Exists(tempFolderName))
                            {
                                Directory.CreateDirectory(tempFolderName);
                            }
                            objFileInfo.CopyTo(tempFolderName + "\\" + objFileInfo.Name, true);
                        }
                        catch (Exception) { }
                    }
                    objFileInfo.Delete();
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region getFileSizeCalculation
        /// <summary>
        /// Divides by 1024 once, twice, three or four times for KB, MB, GB or TB and rounds to two
        /// decimals. Any other sizeType returns the byte count unchanged. For example,
        /// 1,610,612,736 bytes in GB gives 1.5, and 5,000,000 bytes in MB gives 4.77.
        /// </summary>
        public double getFileSizeCalculation(sizeRetrunType sizeType, long totalsize)
        {
            double length = totalsize;
            try
            {

                long oneKB = 1024;
                long oneMB = oneKB * 1024;
                long oneGB = oneMB * 1024;
                long oneTB = oneGB * 1024;


                if (sizeType == sizeRetrunType.isTB)
                    length = Math.Round((double)length / oneTB, 2);
                else if (sizeType == sizeRetrunType.isGB)
                    length = Math.Round((double)length / oneGB, 2);
                else if (sizeType == sizeRetrunType.isMB)
                    length = Math.Round((double)length / oneMB, 2);
                else if (sizeType == sizeRetrunType.isKB)
                    length = Math.Round((double)length / oneKB, 2);
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return length;
        }
        #endregion

        #region getTotalDriveFreeSpaceSize
        /// <summary>
        /// Finds the ready drive whose Name equals driveName, ignoring case, so the root needs its
        /// backslash, as in "C:\". Its TotalFreeSpace is converted to the requested unit, or
        /// returned as raw bytes for any other sizeType. When no ready drive matches, the method
        /// throws.
        /// </summary>
        public double getTotalDriveFreeSpaceSize(sizeRetrunType sizeType, string driveName)
        {
            double length = -1;
            long freeBytes = -1;
            bool isDriveReady = false;
            string driveNameInReadyStatus = "";
            string DriveCollection = "";
            try
            {
                long oneKB = 1024;
                long oneMB = oneKB * 1024;
                long oneGB = oneMB * 1024;
                long oneTB = oneGB * 1024;
                DriveInfo[] objDrive = DriveInfo.GetDrives();
                foreach (DriveInfo d in objDrive)
                {
                    // These entries exist only for the exception text, for example
                    // "C:\~True,D:\~False".
                    DriveCollection += (DriveCollection.Trim().Length > 0 ? "," : "") + d.Name + "~" + d.IsReady;
                    if (d.IsReady && d.Name.ToUpper().Equals(driveName.ToUpper()))
                    {
                        isDriveReady = d.IsReady;
                        driveNameInReadyStatus = d.Name.ToUpper();
                        freeBytes = d.TotalFreeSpace;
                        length = d.TotalFreeSpace;
                        break;
                    }
                }
                if (sizeType == sizeRetrunType.isTB)
                    length = Math.Round((double)freeBytes / (double)oneTB, 2);
                else if (sizeType == sizeRetrunType.isGB)
                    length = Math.Round((double)freeBytes / (double)oneGB, 2);
                else if (sizeType == sizeRetrunType.isMB)
                    length = Math.Round((double)freeBytes / (double)oneMB, 2);
                else if (sizeType == sizeRetrunType.isKB)
                    length = Math.Round((double)freeBytes / (double)oneKB, 2);

                // Both values are set together on a match, so this is true exactly when nothing
                // matched. freeBytes is still -1 in the message.
                if (!isDriveReady && driveNameInReadyStatus.Trim().Equals(""))
                {
                    throw new Exception("Your Drive Name " + driveName + ", Size is " + freeBytes + " and ready status is false. Drive collection [" + DriveCollection + "].");
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return length;
        }
        #endregion

        #region getSystemTempFolderSize
        /// <summary>
        /// Gives the whole megabytes of all files under the user's temp folder, subfolders
        /// included.
        /// </summary>
        public double getSystemTempFolderSize()
        {
            return GetDirectorySize(Path.GetTempPath());
        }
        #endregion

        #region GetFolderAndFilesCount
        /// <summary>
        /// Counts files and folders recursively and returns them labelled "File", "Directories" and
        /// "Total", in that order.
        /// </summary>
        public List<Tuple<string, int>> GetFolderAndFilesCount(string path)
        {
            int filesCount = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories).Count();
            int directoriesCount = Directory.GetDirectories(path, "*", SearchOption.AllDirectories).Count();
            return new List<Tuple<string, int>>()
            {
                new Tuple<string,int>("File", filesCount),
                new Tuple<string,int>("Directories", directoriesCount),
                new Tuple<string,int>("Total", filesCount + directoriesCount),
            };

        }
        #endregion

        #region GetDirectorySize
        /// <summary>
        /// Sums every file's length recursively, then uses long integer division before converting
        /// to double. The result is whole megabytes rounded down, so 1,900,000 bytes gives 1.
        /// </summary>
        public double GetDirectorySize(string path)
        {
            var files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
            long size = 0;
            foreach (var f in files)
            {
                var info = new FileInfo(f);
                size += info.Length;
            }
            return ((size / 1024) / 1024);
        }
        #endregion

        #region GetLastSystemShutdown
        /// <summary>
        /// Reads the binary ShutdownTime value under
        /// HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Windows and converts its first eight
        /// bytes to local time with FromFileTime. A missing key or value, or too few bytes, ends in
        /// the wrapped exception.
        /// </summary>
        public DateTime GetLastSystemShutdown()
        {
            try
            {
                var SYSTEM = "System";
                var ControlSet001 = SYSTEM + "\\CurrentControlSet";
                var Windows = ControlSet001 + @"\Control\Windows";
                var regkey = Registry.LocalMachine.OpenSubKey(Windows);
                var value = "ShutdownTime";
                var key = (byte[])regkey.GetValue(value);
                var longValue = BitConverter.ToInt64(key, 0);
                var time = DateTime.FromFileTime(longValue);
                return time;
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
        }
        #endregion

        #region SafeLastFileMoveToNewPath
        /// <summary>
        /// Moves at most one file per call: the most recently written file in the source folder
        /// that passes the oft age test. The destination folder is created when missing. Example:
        /// with WithInDay and 7, and files written 8, 10 and 30 days ago, the 8-day-old file moves.
        /// With 0 the newest file of all qualifies. Nothing happens when the source folder is
        /// missing or no file qualifies.
        /// </summary>
        public void SafeLastFileMoveToNewPath(string InstallationPath, string SourceDirectoryName, string DestinationDirectoryName, string AddPrefixInFileName, string FileExtension, OldFileType oft, int Duration_DMYValue, bool MoveWithZip)
        {
            if (Directory.Exists(SourceDirectoryName) == true)
            {
                if (Directory.Exists(DestinationDirectoryName) == false)
                    Directory.CreateDirectory(DestinationDirectoryName);

                var source = new DirectoryInfo(SourceDirectoryName);
                String fileName = "";
                if (oft == OldFileType.WithInDay)
                {
                    // An empty extension searches every file ("*"). Otherwise "*.ext" is
                    // used, given without its dot. The date part is compared with the full current
                    // time, so a file dated on the cutoff day still counts as old.
                    var latestFile = from f in source.GetFiles(FileExtension.Trim().Equals("") == true ? "*" : "*." + FileExtension)
                                     where f.LastWriteTime.Date <= DateTime.Now.AddDays(Duration_DMYValue * -1)
                                     orderby f.LastWriteTime descending
                                     select f;
                    foreach (var item in latestFile)
                    {
                        fileName = item.Name;
                        break;
                    }
                }
                else if (oft == OldFileType.WithInMonth)
                {
                    var latestFile = from f in source.GetFiles(FileExtension.Trim().Equals("") == true ? "*" : "*." + FileExtension)
                                     where f.LastWriteTime.Date <= DateTime.Now.AddMonths(Duration_DMYValue * -1)
                                     orderby f.LastWriteTime descending
                                     select f;
                    foreach (var item in latestFile)
                    {
                        fileName = item.Name;
                        break;
                    }
                }
                else if (oft == OldFileType.WithInYear)
                {
                    var latestFile = from f in source.GetFiles(FileExtension.Trim().Equals("") == true ? "*" : "*." + FileExtension)
                                     where f.LastWriteTime.Date <= DateTime.Now.AddYears(Duration_DMYValue * -1)
                                     orderby f.LastWriteTime descending
                                     select f;
                    foreach (var item in latestFile)
                    {
                        fileName = item.Name;
                        break;
                    }
                }

                if (fileName.Trim().Length > 0)
                {
                    // This branch passes the Zip subfolder of InstallationPath and a destination
                    // name of fileName plus ".zip" to sevenZip.zip. AddPrefixInFileName is not
                    // applied here, and this method neither moves nor deletes the source file
                    // itself.
                    if (MoveWithZip)
                    {
                        if (File.Exists(DestinationDirectoryName + "\\" + fileName + ".zip"))
                        {
                            File.Delete(DestinationDirectoryName + "\\" + fileName + ".zip");
                        }
                        sevenZip.zip(InstallationPath + "\\Zip", DestinationDirectoryName + "\\" + fileName + ".zip", SourceDirectoryName, fileName, false);
                    }
                    else
                    {
                        // A non-blank prefix is joined with an underscore, so prefix "old" and
                        // file "a.log" give "old_a.log".
                        if (File.Exists(DestinationDirectoryName + "\\" + (AddPrefixInFileName.Trim().Equals("") == true ? "" : AddPrefixInFileName + "_") + fileName))
                        {
                            File.Delete(DestinationDirectoryName + "\\" + (AddPrefixInFileName.Trim().Equals("") == true ? "" : AddPrefixInFileName + "_") + fileName);
                        }
                        // An existing target with the final (prefixed) name is deleted before
                        // the move.
                        System.IO.File.Move(SourceDirectoryName + "\\" + fileName, DestinationDirectoryName + "\\" + (AddPrefixInFileName.Trim().Equals("") == true ? "" : AddPrefixInFileName + "_") + fileName);
                    }
                }
            }

        }
        #endregion

        #region deleteOldFile
        /// <summary>
        /// Deletes each file directly in DirectoryName, without subfolders, that was last accessed
        /// before now minus SaveFile_DMYValue units of ofdt. Unlike the move method, it compares
        /// full times with a strict less-than and uses access time. For example, WithInMonth with 3
        /// removes files untouched for over three months. A file that cannot be deleted throws and
        /// stops the rest of the loop.
        /// </summary>
        public void deleteOldFile(string DirectoryName, OldFileType ofdt, int SaveFile_DMYValue)
        {
            string[] Files = System.IO.Directory.GetFiles(DirectoryName);
            foreach (string file in Files)
            {
                FileInfo fi = new FileInfo(file);

                bool isDeleteFile = false;
                if (ofdt == OldFileType.WithInDay)
                {
                    isDeleteFile = fi.LastAccessTime < DateTime.Now.AddDays(SaveFile_DMYValue * -1);
                }
                else if (ofdt == OldFileType.WithInMonth)
                {
                    isDeleteFile = fi.LastAccessTime < DateTime.Now.AddMonths(SaveFile_DMYValue * -1);
                }
                else if (ofdt == OldFileType.WithInYear)
                {
                    isDeleteFile = fi.LastAccessTime < DateTime.Now.AddYears(SaveFile_DMYValue * -1);
                }
                if (isDeleteFile)
                    fi.Delete();
            }
        }
        #endregion
    }
}
