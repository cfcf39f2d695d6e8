/*
 * Groups file-system, process, network, drive-size and registry helpers on one instantiable class,
 * which also inherits the column-name conversion from excel. The file helpers work on one folder
 * level. SafeLastFileMoveToNewPath picks the newest file older than a day, month or year cutoff,
 * then either moves it with an optional prefix or zips it through sevenZip. deleteOldFile removes
 * files by last access time, and logFileSizeCheck copies and removes oversized logs. Size helpers
 * divide byte counts by 1024, network helpers take the last address DNS returns, and several
 * methods rethrow failures with only the caught stack trace as message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Linq;
using System.Data;
using System.IO;
using Calleria.Tools.Common;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Net;

namespace Calleria.Tools.Common
{
    public class systemCommon: excel
    {

        /// <summary>
        /// Sets the unit of Duration_DMYValue or SaveFile_DMYValue: days, months or years back from
        /// now.
        /// </summary>
        public enum OldFileType:int { WithInDay=0,WithInMonth=1,WithInYear=2}
        public void SafeLastFileMoveToNewPath(string InstallationPath, string SourceDirectoryName, string DestinationDirectoryName ,string AddPrefixInFileName, string FileExtension, OldFileType oft, int Duration_DMYValue, bool MoveWithZip )
        {

            if (Directory.Exists(SourceDirectoryName))
            {
                if (!Directory.Exists(DestinationDirectoryName))
                {
                    Directory.CreateDirectory(DestinationDirectoryName);
                }
                DirectoryInfo di = new DirectoryInfo(SourceDirectoryName);

                String SourceFileName = "";

                if (oft.Equals(OldFileType.WithInDay))
                {



                    // The pattern is "*" for a blank extension, otherwise "*." plus the extension,
                    // so pass "log" rather than ".log". A file qualifies when the date of its last
                    // write is on or before now minus the duration. For example, with 1 day at
                    // 14:00, anything written yesterday or earlier qualifies and today's files do
                    // not. Sorting newest first and breaking after one item picks the single
                    // newest qualifying file.
                    var allFiles1 =  di.GetFiles(FileExtension.Trim().Equals("")  ? "*" : ("*." + FileExtension)).Where(f =>  f.LastWriteTime.Date <= DateTime.Now.AddDays(((Duration_DMYValue) * -1))).OrderByDescending(f => f.LastWriteTime);
                    var allFiles = allFiles1.ToList();
                    foreach (FileInfo fil in allFiles)
                    {
                        SourceFileName = fil.Name;
                        break;
                    }
                }
                else if (oft.Equals(OldFileType.WithInMonth))
                {
                    // This is the same selection with a cutoff in whole months. AddMonths clamps
                    // the day, so on 31 March one month back is 28 or 29 February.
                    var allFiles = di.GetFiles(FileExtension.Trim().Equals("")  ? "*" : ("*." + FileExtension)).Where(f =>  f.LastWriteTime.Date <= DateTime.Now.AddMonths((Duration_DMYValue * (-1)))).OrderByDescending(f => f.LastWriteTime);
                    foreach (FileInfo fil in allFiles)
                    {
                        SourceFileName = fil.Name;
                        break;
                    }

                }
                else if (oft.Equals(OldFileType.WithInYear))
                {
                    var allFiles = di.GetFiles(FileExtension.Trim().Equals("")  ? "*" : ("*." + FileExtension)).Where(f =>  f.LastWriteTime.Date <= DateTime.Now.AddYears((Duration_DMYValue * (-1)))).OrderByDescending(f => f.LastWriteTime);
                    foreach (FileInfo fil in allFiles)
                    {
                        SourceFileName = fil.Name;
                        break;
                    }
                }
                // An empty name means no file qualified, and nothing is moved or zipped.
                if (SourceFileName.Trim().Length > 0)
                {
                    // Destination Delete
                    if(MoveWithZip){
                        if (File.Exists(DestinationDirectoryName + "\\" + SourceFileName + ".zip"))
                        {
                             File.Delete(DestinationDirectoryName + "\\" + SourceFileName + ".zip");
                        }
                        // The zip branch archives only the chosen file, passing its name as the
                        // file pattern, into that name plus ".zip" in the destination. The prefix
                        // is not used and the source file stays in place. 7z.exe is expected in
                        // the Zip subfolder of InstallationPath.
                        sevenZip.zip(InstallationPath + @"\Zip", DestinationDirectoryName + "\\" + SourceFileName + ".zip", SourceDirectoryName, SourceFileName, false);
                    }else{
                        // An existing target with the final (prefixed) name is deleted before
                        // the move.
                        if (File.Exists(DestinationDirectoryName + "\\" + (AddPrefixInFileName.Trim().Equals("") ? "" : AddPrefixInFileName + "_") + SourceFileName)){
                            File.Delete(DestinationDirectoryName + "\\" + (AddPrefixInFileName.Trim().Equals("") ? "" : AddPrefixInFileName + "_") + SourceFileName);
                        }
                        // Moves and renames in one step, so prefix "old" turns app.log into
                        // old_app.log, while a blank prefix keeps the name.
                        File.Move(SourceDirectoryName + @"\" + SourceFileName, DestinationDirectoryName + "\\" + (AddPrefixInFileName.Trim().Equals("") ? "" : AddPrefixInFileName + "_") + SourceFileName);
                    }
                }
            }
        }

        /// <summary>
        /// Checks only the top level of DirectoryName and uses last access time rather than last
        /// write time. The full date and time are compared, so with 7 days a file last accessed 7
        /// days and one minute ago is deleted.
        /// </summary>
        public void deleteOldFile(string DirectoryName, OldFileType ofdt, int SaveFile_DMYValue) {
             String[] files = Directory.GetFiles(DirectoryName);
             foreach (string fileName in files)
             {
                 FileInfo fi = new FileInfo(fileName);
                 Boolean deleteResult = false;
                 if (ofdt.Equals(OldFileType.WithInDay))
                 {
                     deleteResult = (fi.LastAccessTime < DateTime.Now.AddDays(((SaveFile_DMYValue) * -1)));
                 }
                 else if (ofdt.Equals(OldFileType.WithInMonth))
                 {
                     deleteResult = (fi.LastAccessTime < DateTime.Now.AddMonths((SaveFile_DMYValue * (-1))));
                 }
                 else if (ofdt.Equals(OldFileType.WithInYear))
                 {
                     deleteResult = (fi.LastAccessTime < DateTime.Now.AddYears((SaveFile_DMYValue * (-1))));
                 }

                 if (deleteResult)
                 {
                     fi.Delete();
                 }
             }

             return;
        }

        /// <summary>
        /// Verb "runas" with UseShellExecute set to true asks Windows to start the program
        /// elevated, which may show a UAC prompt. The call blocks until the program exits.
        /// Failures, such as a declined prompt surfacing as Win32Exception, are returned in
        /// errorMessage instead of being thrown, and the exit code is not reported.
        /// </summary>
        public void excuteRunProcessAsAdministrator(string serviceExeFullPath, string parameters, out string errorMessage) { 
             errorMessage = "";
            try{
                   ProcessStartInfo startInfo = new ProcessStartInfo();
                   startInfo.UseShellExecute = true;
                   startInfo.WorkingDirectory = Directory.GetCurrentDirectory();
                   startInfo.FileName = serviceExeFullPath;
                   startInfo.Verb = "runas";
                    
                   startInfo.Arguments = parameters;
                   startInfo.ErrorDialog = false;
                   startInfo.CreateNoWindow = false;
                   startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                   Process ps= Process.Start(startInfo);
                   ps.WaitForExit();
            }
            catch (Win32Exception w){
                errorMessage = w.Message.ToString();
            }
            catch (Exception e){
                errorMessage = e.Message.ToString();
            }
        }

        public bool checkFielIsRunning(string processName, out int processCount) {
            try
            {
                // GetProcessesByName expects the name without ".exe" and looks on the local
                // machine. processCount is the number found, and the result is true when at least
                // one process exists.
                Process[] processlist = Process.GetProcessesByName(processName);
                processCount = processlist.Length;

                if (processlist.Length > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e) {
               throw new Exception(e.StackTrace);
            }
        }

        /// <summary>
        /// Returns the parsed IPv4 or IPv6 address, or null when the text does not parse.
        /// </summary>
        public IPAddress checkValidIPAddress(string ipAddress) {
            try{
                IPAddress address;
                if (IPAddress.TryParse(ipAddress, out address)){
                    switch (address.AddressFamily){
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
                return address;
            }
            catch (Exception e) {
                throw new Exception(e.StackTrace);
            }
        }

        public IPAddress getNetwrokSystemIP(string NetworkSystemName)
        {
            try
            {
                // The names "localhost", "local", "." and blank, in any case and with surrounding
                // spaces, are replaced by this machine's name before the lookup.
                if (NetworkSystemName.Trim().ToLower().Equals("localhost"))
                {
                    NetworkSystemName = getCurrentSystemName();
                }
                else if (NetworkSystemName.Trim().ToLower().Equals("local"))
                {
                    NetworkSystemName = getCurrentSystemName();
                }
                else if (NetworkSystemName.Trim().ToLower().Equals(@"."))
                {
                    NetworkSystemName = getCurrentSystemName();
                }
                else if (NetworkSystemName.Trim().ToLower().Equals(""))
                {
                    NetworkSystemName = getCurrentSystemName();
                }

                IPHostEntry ipEntry = System.Net.Dns.Resolve(NetworkSystemName);
                // Takes the last entry of the resolved list, so with several addresses the choice
                // follows the order DNS returns them. An empty list makes the index -1, which
                // throws.
                IPAddress address = ipEntry.AddressList[ipEntry.AddressList.Length - 1];


                return address;
            }
            catch (Exception e)
            {
                throw new Exception(e.StackTrace);
            }

        }

        public IPAddress getCurrentSystemPraimaryIP()
        {
            try
            {
                string systemName = getCurrentSystemName();
                IPHostEntry ipEntry = System.Net.Dns.Resolve(systemName);
                // Makes the same last-entry choice as getNetwrokSystemIP, applied to this
                // machine's name.
                IPAddress address = ipEntry.AddressList[ipEntry.AddressList.Length - 1];
                return address;
            }
            catch (Exception e)
            {
                throw new Exception(e.StackTrace);
            }

        }

        public string getCurrentSystemName()
        {

            return Environment.MachineName;
        }

        public string getCurrentDirectory()
        {

            // BaseDirectory is the folder the application was loaded from, not the process working
            // directory.
            string currentDir = AppDomain.CurrentDomain.BaseDirectory.ToString();
            return currentDir;
        }
        public string getParentDirectory(string yourDirectory) {
            DirectoryInfo toCurrentDirectoryInfo;
            // An empty string means the application base directory. At a root directory Parent is
            // null, so the call throws.
            if (yourDirectory.Equals("")){
                toCurrentDirectoryInfo = new DirectoryInfo(getCurrentDirectory());
            }else{
                toCurrentDirectoryInfo = new DirectoryInfo(yourDirectory);
            }
            return toCurrentDirectoryInfo.Parent.FullName;
        }
        public void logFileSizeCheck(string logFile, bool actionFileDeleting)
        {
            try
            {
                FileInfo file = new FileInfo(logFile);
                // Integer division runs before the conversion to double, so the size counts whole
                // megabytes rounded down. A 2.9 MB file counts as 2 and is kept, while 3,145,728
                // bytes count as 3 and trigger the copy step.
                double fleSize = ((file.Length / 1024) / 1024);
                if (fleSize > 2)
                {
                    if (!actionFileDeleting)
                    {
                        try
                        {
                            // Without actionFileDeleting, the log is copied beside itself under a
                            // prefix built from today's day, month and year without zero padding,
                            // overwriting any earlier copy from the same day.
                            file.CopyTo(file.Directory.ToString() + "\\" + System.DateTime.Today.Day + "_" + DateTime.Today.Month + "_" +DateTime.Today.Year+"_" + file.Name, true);
                        }
                        catch (Exception e1)
                        {
                        }

                    }
                    else
                    {
                        
                        try
                        {
                            string CopyOflogDirectoryName = file.DirectoryName + @"\CopyOfLog";
                            // CopyOfLog is created when missing, and the log is copied into it
                            // every time, replacing any earlier copy.
                            if (!Directory.Exists(CopyOflogDirectoryName))
                            {
                                Directory.CreateDirectory(CopyOflogDirectoryName);
                            }
                            file.CopyTo(CopyOflogDirectoryName + @"\" + file.Name, true);
                        }
                        catch (Exception e1)
                        {
                        }


                    }
                    // The original is deleted whichever copy branch ran, even when the copy threw,
                    // since copy errors are swallowed. Any error here, including a missing file,
                    // is swallowed by the outer catch.
                    file.Delete();
                }

            }
            catch (Exception e2)
            {
            }
        }

        /// <summary>
        /// Divides by 1024 once for isKB, up to four times for isTB, and rounds to two places, so
        /// 1,572,864 bytes with isMB gives 1.5. A sizeType matching none of the four returns the
        /// byte count unchanged.
        /// </summary>
        public double getFileSizeCalculation(sizeRetrunType sizeType, long totalsize) {

            double retValue = totalsize;
            try
            {
                long tosize = 1024;
                long gosize = tosize * 1024;
                long mosize = gosize * 1024;
                long kosize = mosize * 1024;
                if (sizeType == sizeRetrunType.isTB)
                {
                    retValue = Math.Round((((double)retValue) / kosize), 2);
                }
                else if (sizeType == sizeRetrunType.isGB)
                {
                    retValue = Math.Round((((double)retValue) / mosize), 2);
                }
                else if (sizeType == sizeRetrunType.isMB)
                {
                    retValue = Math.Round((((double)retValue) / gosize), 2);
                }
                else if (sizeType == sizeRetrunType.isKB)
                {
                    retValue = Math.Round((((double)retValue) / tosize), 2);
                }


            }
            catch (Exception e)
            {
                throw (e);
            }

            return retValue;
        }


        public double getTotalDriveFreeSpaceSize(sizeRetrunType sizeType, string driveName) {
           
            Double retValue = -1;
            long totalsize = -1;
            bool isReady = false;
            string availabeDrive = "";
            string driveString = "";
            try
            {
               
                long tosize = 1024;
                long gosize = tosize * 1024;
                long mosize = gosize * 1024;
                long kosize = mosize * 1024;

                // driveName must match DriveInfo.Name ignoring case, which on Windows includes the
                // trailing separator, as in "C:\". Drives that are not ready are skipped, and
                // driveString lists every drive as name~IsReady for the error message.
                foreach (DriveInfo d in DriveInfo.GetDrives())
                {
                    driveString = driveString + (driveString.Trim().Length > 0 ? "," : "") + d.Name + "~" + d.IsReady;
                    if (d.IsReady && d.Name.ToUpper().Equals(driveName.ToUpper()))
                    {
                        isReady = d.IsReady;
                        availabeDrive = d.Name.ToUpper();
                        totalsize = d.TotalFreeSpace;
                        retValue = d.TotalFreeSpace;
                        break;
                    }
                }
                
                if (sizeType == sizeRetrunType.isTB)
                {
                    retValue =Math.Round((((double)totalsize) / kosize),2);
                }
                else if (sizeType == sizeRetrunType.isGB)
                {
                    retValue = Math.Round((((double)totalsize) / mosize),2);
                }
                else if (sizeType == sizeRetrunType.isMB)
                {
                    retValue = Math.Round((((double)totalsize) / gosize),2);
                }
                else if (sizeType == sizeRetrunType.isKB)
                {
                    retValue = Math.Round((((double)totalsize) / tosize), 2);
                }
                // When no ready drive matched, the conversion above has already run on -1, so the
                // method throws and lists all drives instead of returning that value.
                if (!isReady && availabeDrive.Trim().Equals(""))
                {
                    throw new Exception("Your Drive Name " + driveName + ", Size is " + totalsize + " and ready status is false. Drive collection [" + driveString + "].");
               }

            }
            catch (Exception e)
            {
                throw (e);
            }
            return retValue;
        }

        /// <summary>
        /// Returns the size of the user's temp folder in whole megabytes, through GetDirectorySize.
        /// </summary>
        public double getSystemTempFolderSize()
        {
            return GetDirectorySize(Path.GetTempPath());
        }
        /// <summary>
        /// Counts recurse through all subfolders, and the list holds "File", "Directories" and
        /// "Total" in that order.
        /// </summary>
        public List<Tuple<string, int>> GetFolderAndFilesCount(string path)
        {
            var fileCount = Directory.GetFiles(path, "*.*", System.IO.SearchOption.AllDirectories).Count();
            var directoryCount = Directory.GetDirectories(path, "*", System.IO.SearchOption.AllDirectories).Count();
            return new List<Tuple<string, int>> { new Tuple<string, int>("File", fileCount)
    , new Tuple<string, int>("Directories", directoryCount)
    , new Tuple<string, int>("Total", fileCount + directoryCount) };
        }
        public double GetDirectorySize(string path)
        {
           
            // File lengths under path are summed recursively and divided with integer division, so
            // the result is whole megabytes rounded down: 5,000,000 bytes gives 4.
            string[] files = Directory.GetFiles(path, "*.*", System.IO.SearchOption.AllDirectories);

            long retValue = 0;
            foreach (string fileName in files)
            {
                FileInfo fi = new FileInfo(fileName);
                retValue = retValue + fi.Length;
            }
            return (retValue /1024 /1024);
        }

        public DateTime GetLastSystemShutdown()
        {
            try
            {
                string path = @"System\CurrentControlSet\Control\Windows"; // Key Path
                RegistryKey systemKey = Registry.LocalMachine.OpenSubKey(path);
                string keyValue = "ShutdownTime";
                // The value's first 8 bytes are read as a Windows file time, which FromFileTime
                // converts to local time. A missing key or value leads to an exception that is
                // rethrown with only the stack trace as its message.
                var shutDownTimeAsByteArray = ((byte[])systemKey.GetValue(keyValue));
                var startTimeUTC = BitConverter.ToInt64(shutDownTimeAsByteArray, 0);
                return DateTime.FromFileTime(startTimeUTC);
            }
            catch (Exception e)
            {
                throw new Exception(e.StackTrace);
            }
        }
    }
}
