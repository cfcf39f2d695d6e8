/*
 * Provides file-system, process, network, drive and registry helpers as instance methods on a
 * class derived from excel. The archive methods select files by age. SafeLastFileMoveToNewPath
 * moves or zips the single newest file older than a cutoff, while deleteOldFile removes every file
 * whose last access falls before a cutoff. Both measure that cutoff in the unit chosen by
 * OldFileType. Size helpers divide byte counts by 1024-based units selected through
 * sizeRetrunType. Several methods rethrow failures as a new Exception whose message is only the
 * original stack trace. The class holds no fields, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;
using GarreDor.Common;
using Calleria.Activation;
namespace Calleria.Tools.Common
{
    public class systemCommon : excel
    {
        /// <summary>
        /// Chooses the unit (days, months or years) in which the integer duration argument of the
        /// archive methods is measured.
        /// </summary>
        public enum OldFileType
        {
            WithInDay,
            WithInMonth,
            WithInYear
        }
        /// <summary>
        /// Handles at most one file per call: the most recently written file that is at least the
        /// given age. It zips or moves that file into the destination, creating the destination
        /// folder if needed, and does nothing when the source folder is missing or no file
        /// qualifies.
        /// </summary>
        public void SafeLastFileMoveToNewPath(string InstallationPath,string SourceDirectoryName, string DestinationDirectoryName
            , string AddPrefixInFileName, string FileExtension, OldFileType oft, int Duration_DMYValue, bool MoveWithZip)
        {
            if (Directory.Exists(SourceDirectoryName))
            {
                if (!Directory.Exists(DestinationDirectoryName))
                {
                    Directory.CreateDirectory(DestinationDirectoryName);
                }
                #region 
                DirectoryInfo dinfor = new DirectoryInfo(SourceDirectoryName);
                string fileName = "";
                IOrderedEnumerable<FileInfo> fn;
                if (oft == OldFileType.WithInDay)
                {
                    // The file's date part is compared with a full timestamp. With
                    // Duration_DMYValue 1 and a current time of 10:00, the cutoff is 10:00
                    // yesterday, so a file written at 15:00 yesterday still qualifies because its
                    // date is midnight yesterday. An empty extension searches all files with "*".
                    fn = from f in dinfor.GetFiles(FileExtension.Trim().Equals("") ? "*" : "*." + FileExtension)
                         where f.LastWriteTime.Date <= DateTime.Now.AddDays(Duration_DMYValue * -1)
                         orderby f.LastWriteTime descending
                         select f;
                    // The query is sorted newest first, so taking the first element and breaking
                    // picks the newest qualifying file; fileName stays empty when nothing matches.
                    foreach (var f in fn)
                    {
                        fileName = f.Name;
                        break;
                    }
                }
                else if (oft == OldFileType.WithInMonth)
                {
                    fn = from f in dinfor.GetFiles(FileExtension.Trim().Equals("") ? "*" : "*." + FileExtension)
                    where f.LastWriteTime.Date <= DateTime.Now.AddMonths(Duration_DMYValue * -1)
                         orderby f.LastWriteTime descending
                         select f;
                    foreach (var f in fn)
                    {
                        fileName = f.Name;
                        break;
                    }
                }
                else if (oft == OldFileType.WithInYear)
                {
                    fn = from f in dinfor.GetFiles(FileExtension.Trim().Equals("") ? "*" : "*." + FileExtension)
                       where f.LastWriteTime.Date <= DateTime.Now.AddYears(Duration_DMYValue * -1)
                         orderby f.LastWriteTime descending
                         select f;
                    foreach (var f in fn)
                    {
                        fileName = f.Name;
                        break;
                    }
                }
                // An empty fileName means no file met the age rule, so the method ends without
                // touching either folder.
                if (fileName.Trim().Length > 0)
                {
                    if (MoveWithZip)
                    {
                        // The zip target is named after the file plus ".zip" and ignores
                        // AddPrefixInFileName. Any existing archive of that name is deleted first,
                        // so the new one replaces it.
                        if (File.Exists(DestinationDirectoryName + @"\" + fileName + ".zip"))
                        {
                            File.Delete(DestinationDirectoryName + @"\" + fileName + ".zip");
                        }
                        // The zip tool is looked up in the Zip folder under InstallationPath, and
                        // the archive is built from fileName inside SourceDirectoryName.
                        sevenZip.zip(InstallationPath+@"\"+"Zip", DestinationDirectoryName + @"\" + fileName + ".zip", 
                            SourceDirectoryName, fileName,false);
                    }
                    else
                    {
                        // The target name is the file name, preceded by the prefix and an
                        // underscore when a non-blank prefix is given. An existing target is
                        // deleted first because File.Move throws when the destination already
                        // exists.
                        if (File.Exists(DestinationDirectoryName + @"\" + (AddPrefixInFileName.Trim().Equals("") ? "" : AddPrefixInFileName + "_") + fileName))
                        {
                            File.Delete(DestinationDirectoryName + @"\" + (AddPrefixInFileName.Trim().Equals("") ? "" : AddPrefixInFileName + "_") + fileName);
                        }
                        File.Move(SourceDirectoryName + @"\" + fileName ,
                            DestinationDirectoryName + @"\" + (AddPrefixInFileName.Trim().Equals("") ? "" : AddPrefixInFileName + "_") + fileName);
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Checks each file directly in DirectoryName, not subfolders, and deletes those whose last
        /// access time is strictly earlier than now minus the duration. A negative duration pushes
        /// the cutoff into the future, so more files qualify.
        /// </summary>
        public void deleteOldFile(string DirectoryName, OldFileType ofdt, int SaveFile_DMYValue)
        {
            string[] ArchiveDirectory = Directory.GetFiles(DirectoryName);
            foreach (string ArchiveFile in ArchiveDirectory)
            {
                
                FileInfo fileDate = new FileInfo(ArchiveFile);
                bool IsDeleteFile = false;
                if (ofdt == OldFileType.WithInDay)
                {
                    IsDeleteFile = fileDate.LastAccessTime < DateTime.Now.AddDays(SaveFile_DMYValue * -1);
                }
                else if (ofdt == OldFileType.WithInMonth)
                {
                    IsDeleteFile = fileDate.LastAccessTime < DateTime.Now.AddMonths(SaveFile_DMYValue * -1);
                }
                else if (ofdt == OldFileType.WithInYear)
                {
                    IsDeleteFile = fileDate.LastAccessTime < DateTime.Now.AddYears(SaveFile_DMYValue * -1);
                }
                if (IsDeleteFile)
                {
                    fileDate.Delete();
                }
            }
        }
        /// <summary>
        /// Starts the executable elevated through the shell and blocks until it exits. Failures are
        /// not thrown; they come back as text in errorMessage, which stays empty on success.
        /// </summary>
        public void excuteRunProcessAsAdministrator(string serviceExeFullPath, string parameters, out string errorMessage)
        {
            errorMessage = "";
            try
            {
                ProcessStartInfo pStartInfo = new ProcessStartInfo();
                // The "runas" verb only takes effect through shell execution, which is why
                // UseShellExecute must stay true here.
                pStartInfo.UseShellExecute = true;
                pStartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
                pStartInfo.FileName = serviceExeFullPath;
                pStartInfo.Verb = "runas";
                pStartInfo.Arguments = parameters; //- argument
                pStartInfo.ErrorDialog = false;
                pStartInfo.CreateNoWindow = false;
                pStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                Process pExecute = Process.Start(pStartInfo);
                pExecute.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception WinEx)
            {

                // A Win32Exception arises, for example, when the elevation prompt is declined or
                // the executable cannot be started.
                errorMessage = WinEx.Message.ToString();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Returns true when one or more processes with this name exist and reports how many
        /// through processCount. Process.GetProcessesByName expects the name without the ".exe"
        /// extension.
        /// </summary>
        public bool checkFielIsRunning(string processName,out int processCount)
        {
            try
            {
                //Check file is already running by the user?

                Process[] processes = Process.GetProcessesByName(processName);
                processCount = processes.Length;
                if (processes.Length > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns the parsed address, or null when the text does not parse, because
        /// IPAddress.TryParse sets its out value to null on failure.
        /// </summary>
        public IPAddress checkValidIPAddress(string ipAddress)
        {
            try
            {
                //Check valid ip address
                IPAddress ipAdd;
                if (IPAddress.TryParse(ipAddress, out ipAdd))
                {
                    switch (ipAdd.AddressFamily)
                    {
                        case AddressFamily.InterNetwork:
                        case AddressFamily.InterNetworkV6:
                            break;
                    }
                }
                return ipAdd;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Treats "localhost", "local", "." and a blank name, in any case and with surrounding
        /// spaces, as this machine before resolving the name through DNS.
        /// </summary>
        public IPAddress getNetwrokSystemIP(string NetworkSystemName)
        {
            try
            {
                if (NetworkSystemName.Trim().ToLower().Equals("localhost"))
                {
                    NetworkSystemName = getCurrentSystemName();
                }
                else if (NetworkSystemName.Trim().ToLower().Equals("local"))
                {
                    NetworkSystemName = getCurrentSystemName();
                }
                else if (NetworkSystemName.Trim().ToLower().Equals("."))
                {
                    NetworkSystemName = getCurrentSystemName();
                }
                else if (NetworkSystemName.Trim().ToLower().Equals(""))
                {
                    NetworkSystemName = getCurrentSystemName();
                }
                IPHostEntry localIpEntry = System.Net.Dns.Resolve(NetworkSystemName);
                // The last entry of the resolved address list is returned. Its order follows the
                // resolver, so on a multi-homed host the choice depends on that order.
                IPAddress ipAddress = localIpEntry.AddressList[localIpEntry.AddressList.Length - 1];
                return ipAddress;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Resolves this machine's own name and returns the last address in the result, using the
        /// same rule as getNetwrokSystemIP.
        /// </summary>
        public IPAddress getCurrentSystemPraimaryIP()
        {
            try
            {
                //Your system name
                string myMachineName = getCurrentSystemName();
                IPHostEntry localIpEntry = System.Net.Dns.Resolve(myMachineName);
                IPAddress ipAddress = localIpEntry.AddressList[localIpEntry.AddressList.Length - 1];
                return ipAddress;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        public string getCurrentSystemName()
        {
            return Environment.MachineName;
        }
        /// <summary>
        /// Uses the application base directory rather than the process working directory, so the
        /// result does not change when the working directory changes.
        /// </summary>
        public string getCurrentDirectory()
        {
            string currentDirectory = AppDomain.CurrentDomain.BaseDirectory.ToString();
            return currentDirectory;
        }
        /// <summary>
        /// An empty string, but not a blank one, falls back to the application base directory
        /// before the parent is taken.
        /// </summary>
        public string getParentDirectory(string yourDirectory)
        { 
            DirectoryInfo dinfo;
            if (yourDirectory.Equals(""))
            {
                dinfo = new DirectoryInfo(getCurrentDirectory());
            }
            else {
                dinfo = new DirectoryInfo(yourDirectory);
            }
            return dinfo.Parent.FullName;
        }
        
        /// <summary>
        /// Rolls over a log larger than 2 MB. The log is first copied, either beside itself with a
        /// day_month_year prefix or into a CopyOfLog subfolder, and then deleted. Every error,
        /// including a missing file, is swallowed.
        /// </summary>
        public void logFileSizeCheck(string logFile, bool actionFileDeleting)
        {
            try
            {
                FileInfo logFileInfo = new FileInfo(logFile);
                // The division is in whole numbers before the result is stored as a double. A 2.9
                // MB file yields 2 and is not rolled over, so rollover starts only from 3 MB.
                double fileSize = logFileInfo.Length / 1024 / 1024;
                if (fileSize > 2)
                {
                    if (!actionFileDeleting)
                    {
                        try
                        {
                            // Day and month are written without zero padding, and a second
                            // rollover on the same day overwrites that day's copy.
                            logFileInfo.CopyTo(logFileInfo.Directory.ToString() + "\\" + DateTime.Today.Day + "_" + DateTime.Today.Month + "_" + DateTime.Today.Year + "_" + logFileInfo.Name, true);
                        }
                        catch (Exception ex1)
                        {

                        }
                    }
                    else
                    {
                        try
                        {
                            // CopyOfLog is created when missing, and the log is copied into it
                            // at every rollover, replacing the earlier copy.
                            string oldPath = logFileInfo.DirectoryName + "\\CopyOfLog";
                            if (!Directory.Exists(oldPath))
                            {
                                Directory.CreateDirectory(oldPath);
                            }
                            logFileInfo.CopyTo(oldPath + "\\" + logFileInfo.Name, true);
                        }
                        catch (Exception ex1)
                        {

                        }
                    }
                    // The delete runs even when the copy above threw, because copy errors are
                    // caught and ignored.
                    logFileInfo.Delete();
                }
            }
            catch (Exception ex)
            {

            }
        }
        
        /// <summary>
        /// Converts a byte count into the chosen unit, rounded to two decimals. For example,
        /// 1572864 bytes with isMB gives 1572864 / 1048576 = 1.5. A sizeType that matches no branch
        /// returns the byte count unchanged.
        /// </summary>
        public double getFileSizeCalculation(sizeRetrunType sizeType, long totalsize)
        {
            double totalSize = totalsize;
            try
            {
                long KB = 1 * 1024;
                long MB = KB * 1024;
                long GB = MB * 1024;
                long TB = GB * 1024;
                if (sizeType == sizeRetrunType.isTB)
                {
                    totalSize = Math.Round((double)totalSize/TB,2);
                }
                else if (sizeType == sizeRetrunType.isGB)
                {
                    totalSize = Math.Round((double)totalSize / GB, 2);
                }
                else if (sizeType == sizeRetrunType.isMB)
                {
                    totalSize = Math.Round((double)totalSize / MB, 2);
                }
                else if (sizeType == sizeRetrunType.isKB)
                {
                    totalSize = Math.Round((double)totalSize / KB, 2);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return totalSize;
        }
        /// <summary>
        /// Returns the free space of the named drive in the chosen unit. The name is compared
        /// case-insensitively with DriveInfo.Name, which includes the root separator, such as
        /// "C:\".
        /// </summary>
        public double getTotalDriveFreeSpaceSize(sizeRetrunType sizeType, string driveName)
        {
            double fsize = -1;
            long totalSize = -1;
            bool isReady = false;
            string isOnDrive = "";
            string diveCollection = "";
            try
            {
                long KB = 1 * 1024;
                long MB = KB * 1024;
                long GB = MB * 1024;
                long TB = GB * 1024;
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    // Builds a comma-separated list of "Name~IsReady" pairs for every drive
                    // checked, to be shown in the error message when no drive matches.
                    diveCollection = diveCollection + (diveCollection.Trim().Length > 0 ? "," : "") + drive.Name + "~" + drive.IsReady;
                    // Drives that are not ready are skipped because reading their free space would
                    // throw. The loop stops at the first match.
                    if(drive.IsReady && drive.Name.ToUpper().Equals(driveName.ToUpper()))
                    {
                        isReady = drive.IsReady;
                        isOnDrive = drive.Name.ToUpper();
                        // TotalFreeSpace counts all free bytes on the volume, regardless of any
                        // per-user quota.
                        totalSize = drive.TotalFreeSpace;   
                        fsize = drive.TotalFreeSpace;  
                        break;
                    }
                }
                if (sizeType == sizeRetrunType.isTB)
                {
                    fsize = Math.Round((double)totalSize / TB, 2);
                }
                else if (sizeType == sizeRetrunType.isGB)
                {
                    fsize = Math.Round((double)totalSize / GB, 2);
                }
                else if (sizeType == sizeRetrunType.isMB)
                {
                    fsize = Math.Round((double)totalSize / MB, 2);
                }
                else if (sizeType == sizeRetrunType.isKB)
                {
                    fsize = Math.Round((double)totalSize / KB, 2);
                }

                // When no ready drive matched, totalSize is still -1, so the method throws and the
                // converted value is never returned.
                if(!isReady && isOnDrive.Trim().Equals(""))
                {
                    throw new Exception("Your Drive Name "+driveName+", Size is "+totalSize+" and ready status is false. Drive collection ["+diveCollection+"].");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return fsize;
        }
        /// <summary>
        /// Returns the size of the temporary folder and everything beneath it in whole megabytes.
        /// </summary>
        public double getSystemTempFolderSize()
        {
            return GetDirectorySize(Path.GetTempPath());
        }
        public List<Tuple<string, int>> GetFolderAndFilesCount(string path)
        {
            // countFolder holds the recursive file count and countFiles the recursive folder
            // count. They appear in the list as "File", "Directories" and their "Total", all
            // excluding the root folder itself.
            int countFolder = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories).Count();
            int countFiles = Directory.GetDirectories(path, "*", SearchOption.AllDirectories).Count();
            var fileAndFolderCount = new List<Tuple<string, int>>()
                    {new Tuple<string, int>("File", countFolder),
                     new Tuple<string, int>("Directories", countFiles),
                     new Tuple<string, int>("Total", (countFolder+countFiles))
                    };
            return fileAndFolderCount;
        }
        /// <summary>
        /// Sums the lengths of all files under path, including subfolders. An unreadable subfolder
        /// makes Directory.GetFiles throw, and that exception reaches the caller.
        /// </summary>
        public double GetDirectorySize(string path)
        {
            string[] files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
            long size = 0;
            foreach (string name in files)
            {
                FileInfo info = new FileInfo(name);
                size += info.Length;
            }
            // The integer division truncates before the result is converted to double, so 3.9 MB
            // of files returns 3.
            return size/1024/1024;
        }
        /// <summary>
        /// Reads the ShutdownTime registry value as a 64-bit Windows file time and converts it to
        /// local time. A missing key or value causes an exception, which is rethrown with its stack
        /// trace as the message.
        /// </summary>
        public DateTime GetLastSystemShutdown()
        {
            try
            {
                string systemKey = @"System\CurrentControlSet\Control\Windows";
                RegistryKey thiskey = Registry.LocalMachine.OpenSubKey(systemKey);
                string shutdownValue = "ShutdownTime";
                byte[] binaryValue = (byte[])thiskey.GetValue(shutdownValue);
                long longValue = BitConverter.ToInt64(binaryValue, 0);
                return DateTime.FromFileTime(longValue);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
    }
}
