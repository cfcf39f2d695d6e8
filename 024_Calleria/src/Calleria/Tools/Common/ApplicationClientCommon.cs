/*
 * Wraps an external 7z.exe to build and extract zip archives, keeps a per-process record of login,
 * exit, reminder and kill dates in an INI file, and turns column numbers into spreadsheet letters.
 * The archive methods launch 7z.exe hidden and block until it exits. They judge success only by
 * whether the expected archive or extracted files exist afterwards. The INI helpers share one file
 * under the install path read from the registry: ReadINI and WriteINI move one '~'-joined string
 * per process id, SetAppLoginExitKey rewrites one slot of it, and GetIniSectionNameList prunes
 * sections whose processes are gone.
 */
using System;
using System.Linq;

namespace Calleria.Tools.Common
{
    public static class sevenZip
    {
        /// <summary>
        /// Builds zipFileNameWithLocation from sourcePath, optionally filtered by a wildcard and
        /// optionally recursive. Any failure, including the missing-archive check below, is
        /// rethrown as a plain Exception whose message carries the original message and stack
        /// trace.
        /// </summary>
        public static void zip(string zipFilePath, string zipFileNameWithLocation, string sourcePath, string sourceFileExtension, bool includeSubDirectory)
        {
            try
            {
                // 7z's a command adds to an existing archive, so deleting first makes the result
                // hold only this run's files.
                if (System.IO.File.Exists(zipFileNameWithLocation))
                {
                    System.IO.File.Delete(zipFileNameWithLocation);
                }
                // zipFilePath is the folder holding 7z.exe, not the archive; the quotes keep paths
                // with spaces intact.
                string cmd = "\"" + zipFilePath + "\\7z.exe\"";
                string arguments = "a -tzip \"" + zipFileNameWithLocation + "\"";
                if (includeSubDirectory)
                    arguments += " -r ";

                // Example: sourcePath C:\data with extension *.bak gives "C:\data\*.bak"; a blank
                // or whitespace extension gives just "C:\data". -mx1 selects the fastest, lightest
                // compression level.
                arguments += " \"" + sourcePath + (sourceFileExtension.Trim().Equals("") ? "" : "\\" + sourceFileExtension) + "\" -mx1";

                System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
                psi.FileName = cmd;
                psi.Arguments = arguments;
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                var process = System.Diagnostics.Process.Start(psi);
                // The exit code is never read, so the existence check below is the only success
                // test.
                process.WaitForExit();
                process.Close();
                process.Dispose();

                if (!System.IO.File.Exists(zipFileNameWithLocation))
                {
                    throw new Exception("Zip File Not Created");
                }
            }
            catch (Exception el)
            {
                throw new Exception("Error ::" + el.Message + Environment.NewLine + el.StackTrace);
            }
        }
        /// <summary>
        /// Empties extractLocation, copies the archive into it, runs 7z's x command there, removes
        /// the copy and then requires that something was extracted. Existing contents are deleted
        /// even when the archive turns out to be missing.
        /// </summary>
        public static void unZip(string zipFilePath, string extractZipFileName, string extractLocation)
        {
            try
            {
                if (!System.IO.Directory.Exists(extractLocation))
                {
                    System.IO.Directory.CreateDirectory(extractLocation);
                }
                if (System.IO.Directory.Exists(extractLocation))
                {
                    System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(extractLocation);
                    directoryInfo = new System.IO.DirectoryInfo(extractLocation);
                    // Clearing old contents lets the emptiness check after extraction reflect only
                    // this run.
                    foreach (System.IO.FileInfo file in directoryInfo.GetFiles()) file.Delete();
                    foreach (System.IO.DirectoryInfo subDirectory in directoryInfo.GetDirectories()) subDirectory.Delete(true);

                    if (System.IO.File.Exists(extractZipFileName))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(extractZipFileName);
                        // Overwrites any same-named file; 7z extracts from this copy, which is
                        // deleted once it exits.
                        System.IO.File.Copy(extractZipFileName, extractLocation + "\\" + fileInfo.Name, true);

                        string cmd = "\"" + zipFilePath + "\\7z.exe\"";
                        string arguments = "x " + "\"" + extractLocation + "\\" + fileInfo.Name + "\"";

                        System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo();
                        // x extracts into the current directory when no output folder is given, so
                        // this working directory is what places the output in extractLocation.
                        psi.WorkingDirectory = extractLocation;
                        psi.FileName = cmd;
                        psi.Arguments = arguments;
                        psi.UseShellExecute = false;
                        psi.CreateNoWindow = true;
                        psi.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                        var process = System.Diagnostics.Process.Start(psi);
                        process.WaitForExit();
                        // Deleted before the check so the copied archive itself cannot count as
                        // extracted content.
                        System.IO.File.Delete(extractLocation + "\\" + fileInfo.Name);

                        directoryInfo = new System.IO.DirectoryInfo(extractLocation);
                        // An archive with no entries, or a failed extraction, leaves the folder
                        // empty and raises here.
                        if (directoryInfo.GetFileSystemInfos().Length.Equals(0))
                        {
                            throw new Exception("Extract Files Not Found in " + extractLocation);
                        }
                    }
                    else
                    {
                        throw new Exception("Zip File Not Found in " + extractZipFileName);
                    }

                }
                else
                {
                    throw new Exception("Extact Location Folder Not Created");
                }
            }
            catch (Exception el)
            {
                throw new Exception("Error ::" + el.Message + Environment.NewLine + el.StackTrace);
            }
        }
    }
    /// <summary>
    /// Stores, per process id, the last server date of each of four events in one INI section whose
    /// section and key are both the process id.
    /// </summary>
    class ApplicationOpenCloseINI
    {
        //ALIST = login	AEST = exit	ARRM = ReminderMe AKDT = AppKill
        public static readonly string[] IniProperties = { "ALIST=", "AEST=", "ARRM=", "AKDT=" };
        /// <summary>
        /// Order matches IniProperties: Login is slot 0, Exit 1, ReminderMe 2, AppKill 3;
        /// SetAppLoginExitKey relies on that pairing.
        /// </summary>
        public enum AppLoginExitKey
        {
            Login,
            Exit,
            ReminderMe,
            AppKill
        }

        /// <summary>
        /// Reads the four slots, replaces only the one for alek with its prefix plus the server
        /// date, and writes them back joined by '~'. Example: stored "ALIST=d1~AEST=~ARRM=~AKDT="
        /// with Exit becomes "ALIST=d1~AEST=d2~ARRM=~AKDT=". Errors are logged, never thrown.
        /// </summary>
        public static void SetAppLoginExitKey(int ProcessID, AppLoginExitKey alek)
        {
            try
            {
                string serverDate = ApplicationCommon.GetServerDateTime(ApplicationCommon.ServerDateTimeFormat.ymd);

                string[] keys = ReadINI(ProcessID);

                // Needs at least four parts from ReadINI; fewer, as after a failed read, throws
                // IndexOutOfRange on the next line, which the outer catch logs without writing.
                keys[0] = (alek == AppLoginExitKey.Login) ? IniProperties[0] + serverDate : keys[0];
                keys[1] = (alek == AppLoginExitKey.Exit) ? IniProperties[1] + serverDate : keys[1];
                keys[2] = (alek == AppLoginExitKey.ReminderMe) ? IniProperties[2] + serverDate : keys[2];
                keys[3] = (alek == AppLoginExitKey.AppKill) ? IniProperties[3] + serverDate : keys[3];

                string keyValue = string.Join("~", keys);

                WriteINI(ProcessID, keyValue);
                // The record is written before the kill, so the kill date is saved even if the
                // process is already gone; GetProcessById then throws ArgumentException, which is
                // logged.
                if (alek == AppLoginExitKey.AppKill)
                {
                    try
                    {
                        var process = System.Diagnostics.Process.GetProcessById(ProcessID);
                        process.Kill();
                    }
                    catch (ArgumentException e) { new Log().WriteErrorLog(Log.LogFileName.ApplicationLogInOutAlert, "AppKill : " + e.Message); }
                }
            }
            catch (Exception e)
            {
                new Log().WriteErrorLog(Log.LogFileName.ApplicationLogInOutAlert, e.Message);
            }
        }
        /// <summary>
        /// Returns the '~'-split slots for processId; a missing or empty entry yields the four bare
        /// prefixes. If reading throws, the result is one empty string.
        /// </summary>
        public static string[] ReadINI(int processId)
        {
            string ret = "";
            try
            {
                string iniPath = new common().getInstallPathInRegistry() + "\\AppProcessConfig.ini";
                IniFile iniFile = new IniFile(iniPath);
                ret = iniFile.Read(processId.ToString(), processId.ToString());
                ret = ret == null ? "" : ret;
                ret = ret.Equals("") ? string.Join("~", ApplicationOpenCloseINI.IniProperties) : ret;
            }
            catch (Exception e)
            {
                new Log().WriteErrorLog(Log.LogFileName.ApplicationLogInOutAlert, "ReadINI : " + e.Message);
            }

            return ret.Split('~');
        }
        private static void WriteINI(int processId, string keyValue)
        {
            try
            {
                string iniPath1 = new common().getInstallPathInRegistry() + "\\AppProcessConfig.ini";
                IniFile iniFile1 = new IniFile(iniPath1);
                iniFile1.Write(processId.ToString(), keyValue, processId.ToString());
            }
            catch (Exception e)
            {
                new Log().WriteErrorLog(Log.LogFileName.ApplicationLogInOutAlert, "WriteINI : " + e.Message);
            }
        }

        /// <summary>
        /// Returns the ids of live processes named garredor (the main program, as BackupNotify finds it)
        /// and removes sections for other processes; a failure here ends the scan early.
        /// </summary>
        public static string[] GetIniSectionNameList()
        {
            string ret = "";
            try
            {
                string iniPath1 = new common().getInstallPathInRegistry() + "\\AppProcessConfig.ini";
                IniFile iniFile1 = new IniFile(iniPath1);
                string[] processIds = iniFile1.GetSectionNames();
                // A null list becomes one empty name, which fails the int parse below and is
                // skipped.
                processIds = processIds == null ? new string[] { "" } : processIds;

                string appKillDateTime = ApplicationCommon.GetServerDateTime(ApplicationCommon.ServerDateTimeFormat.ymd);
                // Records the scan date in the install settings before any section is examined.
                SetupConfigIni.write("AppKillDateTime", appKillDateTime.ToString(), "InstallSettings");

                foreach (string pro in processIds)
                {
                    int pid = 0;
                    // Sections whose names are not integers are left in place.
                    if (int.TryParse(pro, out pid))
                    {
                        try
                        {
                            var process = System.Diagnostics.Process.GetProcessById(pid);
                            if (process.ProcessName.Trim().ToLower().Equals("garredor"))
                            {
                                // Example: live ids 1200 and 3400 give "1200,3400".
                                ret += ((ret.Trim().Length > 0) ? "," : "") + pro;

                            }
                            else
                            {
                                iniFile1.DeleteSection(pro);
                            }
                        }
                        catch (ArgumentException e)
                        {
                            // Only this exact not-running message removes the section; other
                            // ArgumentExceptions leave it.
                            if (e.Message.Equals("Process with an Id of " + pid + " is not running."))
                            {
                                iniFile1.DeleteSection(pro);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                new Log().WriteErrorLog(Log.LogFileName.ApplicationLogInOutAlert, "DeletetIniSectionName : " + e.Message);
            }
            // With no live ids this returns a one-element array holding an empty string, not an
            // empty array.
            return ret.Split(',');
        }
    }
    public class excel
    {
        /// <summary>
        /// Converts a 1-based column number to letters in base 26 with no zero digit. Example: 28
        /// gives div 1, mod 2, so "A"+"B" = "AB"; 52 gives mod 0, which borrows to div 1, mod 26,
        /// so "AZ".
        /// </summary>
        public string GetExcelColumnName(int columnId)
        {
            try
            {
                string ret = string.Empty;
                if (columnId < 27)
                {
                    // 64 + 1 is 'A' and 64 + 26 is 'Z'.
                    ret = Convert.ToChar(64 + columnId).ToString();
                }
                else
                {
                    int div = columnId / 26;
                    int mod = columnId % 26;
                    // With no zero digit, an exact multiple of 26 ends in Z and carries one less
                    // into the higher letters.
                    if (mod.Equals(0))
                    {
                        div--;
                        mod = 26;
                    }
                    ret = GetExcelColumnName(div);
                    ret += GetExcelColumnName(mod);
                }
                return ret;
            }
            catch (Exception e) { throw new Exception(e.StackTrace); }
        }
    }
}
