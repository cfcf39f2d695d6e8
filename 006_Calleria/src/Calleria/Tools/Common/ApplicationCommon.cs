/*
 * Shared static helpers for the desktop tools: checking a login against user_master, taking and
 * recording a database backup, reading the server's date text, and letting the user pick backup or
 * MDF/LDF files through open-file dialogs. The backup routine is the longest path: it loads
 * settings with GlobalVariables.ReadINI, asks SQLDB for a .bak file, zips it, records the outcome
 * in backup_setting and database_backup_system_registry, then clears other files from the backup
 * folder. It collects a text log and returns it instead of throwing. The other methods are
 * independent and share only SQLConnection.getServerConnection.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using CalleriaSoft.Common;

namespace Calleria.Tools.Common
{
    public static class ApplicationCommon
    {
        /// <summary>
        /// Succeeds silently and reports every failure as an exception whose message can be shown
        /// to the user, so callers treat "no exception" as a valid login.
        /// </summary>
        public static void ApplicationLoginPassword(string UserName, string Password)
        {
            // Only whitespace counts as empty here; a null name or password throws a
            // NullReferenceException from Trim instead of these messages.
            if (UserName.Trim().Length.Equals(0)) { throw new Exception("User name is empty. Please enter the user name."); }
            if (Password.Trim().Length.Equals(0)) { throw new Exception("Password is empty. Please enter the password."); }
            // The stored password is compared in its encrypted form, so the same
            // CryptoGraphyForDBSetting routine must have produced the values in um_password.
            string encyrptPassword = CryptoGraphyForDBSetting.EncryptText(Password);
            // Doubling single quotes keeps the name inside the SQL string literal; um_status=1
            // limits the lookup to active users.
            DataTable dt = SQLDT.dataTable("select um_name, um_password from user_master where um_status=1 and um_name='" + UserName.Replace("'", "''") + "'",
                SQLConnection.getServerConnection(500));
            // Zero rows or more than one row for the name both count as an invalid user name.
            if (!dt.Rows.Count.Equals(1)) { throw new Exception("Invalid user name."); }
            // The password check runs in memory against the row already fetched, with the
            // encrypted text placed into a DataTable filter expression.
            DataRow[] Dr = dt.Select("um_password='" + encyrptPassword + "'");
            if (!Dr.Length.Equals(1)) { throw new Exception("Invalid password."); }
        }

        /// <summary>
        /// Returns the accumulated log text in every case, including failures, which are appended
        /// as "Error :" lines and written to backup_setting.
        /// </summary>
        public static string melteLorDBBackupTaken(string DatabaseBackupCollectionParentPath, string systemID)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Must run first because the server, instance, port, credentials and database name
                // used below are read from GlobalVariables.
                GlobalVariables.ReadINI();
                string backupPath = DatabaseBackupCollectionParentPath;
                // Each part is padded, so day 5 becomes 05, minute 7 becomes 07 and the year
                // always has four digits, giving names of the form vstsvc_ddMMyyyy_HHmmss.
                string filePrefix = @"vstsvc_" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") +
                    DateTime.Now.Year.ToString("000#") + @"_" + DateTime.Now.Hour.ToString("0#") + DateTime.Now.Minute.ToString("0#") +
                    DateTime.Now.Second.ToString("0#");
                // This line is logged before the backup runs, so it names the intended file even
                // when the backup later fails.
                sb.AppendLine("Backup taken : " + backupPath + "\\" + filePrefix + ".bak");
                // The returned path is checked on disk next; only an existing file leads on to
                // zipping, table updates and folder cleanup.
                string sqlBackupFile = SQLDB.NormalTakeBackup(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort,
                            GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, GlobalVariables.SqlDatabaseName, backupPath, filePrefix, false, "VSTDBMaintain-");
                if (File.Exists(sqlBackupFile))
                {
                    sb.AppendLine(Environment.NewLine + "Backup taken completed : " + sqlBackupFile);
                    // Failing to record the folder in the backup-finder INI is ignored so it
                    // cannot stop the rest of the run.
                    try { DBBackupFinderIni.write(BackupIniSectionName.MelteLor, backupPath); }
                    catch { }
                    string zipFileCompletePath = "";
                    try
                    {
                        sb.AppendLine(Environment.NewLine + "Database backup file ziping process started." + sqlBackupFile);
                        // Replace swaps every ".bak" in the full path, including any in folder
                        // names, not only the extension.
                        zipFileCompletePath = sqlBackupFile.Replace(".bak", ".zip");
                        sevenZip.zip(GlobalVariables.installpath + @"\Zip", zipFileCompletePath, sqlBackupFile);

                        if (File.Exists(zipFileCompletePath))
                        {
                            // A zip that is missing or zero bytes long is not trusted: the .bak is
                            // kept and zipFileCompletePath falls back to it, so the cleanup below
                            // deletes the empty zip.
                            if ((new FileInfo(zipFileCompletePath)).Length > 0) { File.Delete(sqlBackupFile); }
                            else { zipFileCompletePath = sqlBackupFile; }
                        }
                        else { zipFileCompletePath = sqlBackupFile; }

                    }
                    catch (Exception exz) { sb.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(exz)); }
                    // A successful run resets the error log columns and stores the folder used, so
                    // an earlier failure message no longer shows.
                    string sqlQuery = @"update backup_setting set bs_meltelor_backup_date_time=getdate(), 
                            bs_meltelor_backup_log_ts='1900-01-01', bs_meltelor_backup_log='',
                            bs_meltelor_backup_location='" + backupPath.Replace("'", "''") + @"' where Bs_isServer=1 and bs_system_id='" + systemID.Replace("'", "''") + @"'";
                    SQLCMD.executeNonQuery(sqlQuery, SQLConnection.getServerConnection(500));
                    sb.AppendLine(Environment.NewLine + "Status update backup setting table");

                    string vstlog = "MelteLor backup taken save in backup folder.";
                    // If the zip step threw after setting the zip path, File.Exists sends the
                    // registry back to the .bak path.
                    sqlQuery = @"update database_backup_system_registry set dbsr_backup_ts=getdate(), dbsr_backup_log='" + vstlog + @"',
                                dbsr_backup_file_in_server_location='" + (File.Exists(zipFileCompletePath) ? zipFileCompletePath : sqlBackupFile).Replace("'", "''") + @"',
                                dbsr_backup_download_ts=getdate(), dbsr_backup_download_location='" + (File.Exists(zipFileCompletePath) ? zipFileCompletePath : sqlBackupFile).Replace("'", "''") + @"',
                                dbsr_backup_download_log='" + vstlog + @"' where dbsr_system_id='" + systemID.Replace("'", "''") + @"'";
                    SQLCMD.executeNonQuery(sqlQuery, SQLConnection.getServerConnection(500));
                    sb.AppendLine(Environment.NewLine + "Status update backup system registry setting");

                    DirectoryInfo dirInfo = new DirectoryInfo(backupPath);
                    // Ordering by creation time does not change which files go; every file in the
                    // folder except the new .bak and the zip path is deleted.
                    FileInfo[] files = dirInfo.GetFiles().OrderBy(p => p.CreationTime).ToArray();
                    foreach (FileInfo file in files)
                    {
                        // Exact, case-sensitive full-path comparisons decide which files survive,
                        // so only paths matching the strings built above are kept.
                        if (! file.FullName.Equals(sqlBackupFile))
                            if (!file.FullName.Equals(zipFileCompletePath))
                                file.Delete(); 
                    }
                }
                else { sb.AppendLine(Environment.NewLine + "After backup taken file not found : " + sqlBackupFile); }

            }
            catch (Exception ex)
            {
                // The failure message is stored in backup_setting; if this update itself fails,
                // that exception leaves the method without the log.
                string sqlQuery = "update backup_setting set bs_meltelor_backup_log_ts=getdate(), bs_meltelor_backup_log='" + ex.Message.Replace("'", "''") +
                    @"' where Bs_isServer=1 and bs_system_id='" + (systemID == null ? null : systemID.Replace("'", "''")) + @"'";
                SQLCMD.executeNonQuery(sqlQuery, SQLConnection.getServerConnection(500));
                sb.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(ex));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Chooses which named row of dbo.ufn_date_list the server date is read from.
        /// </summary>
        public enum ServerDateTimeFormat { ymd, dmy };
        /// <summary>
        /// Returns the server's date text as ufn_date_list formats it, so the client clock plays no
        /// part.
        /// </summary>
        public static string GetServerDateTime(ServerDateTimeFormat sdtf)
        {
            string fieldName = "Today-YMD";
            if (sdtf == ServerDateTimeFormat.dmy) { fieldName = "Today-DMY"; }
            object obj = SQLCMD.executeScalar("select value from dbo.ufn_date_list() where name='" + fieldName + "'",
                SQLConnection.getServerConnection(500), 5000);
            // A missing row yields an empty string instead of null.
            obj = obj == null ? "" : obj;
            return obj.ToString();
        }

        /// <summary>
        /// Returns null when the user cancels the dialog, and a FileInfo for one chosen .bak file
        /// otherwise.
        /// </summary>
        public static FileInfo BrowseSQLRestoreDatabase()
        {
            FileInfo FI = null;
            try
            {
                var open = new Microsoft.Win32.OpenFileDialog();
                open.InitialDirectory = "C:\\";
                open.RestoreDirectory = true;
                open.FilterIndex = 1;
                open.CheckFileExists = true;
                open.CheckPathExists = true;
                open.ReadOnlyChecked = true;
                open.ShowReadOnly = true;
                open.Multiselect = false;
                open.Title = "Please select SQL backup File";
                open.DefaultExt = "bak";
                open.Filter = "SQL Backup Files (*.bak)|*.bak";
                // ShowDialog returns a nullable bool; casting it to bool throws if it comes back
                // null.
                bool condtion = (bool)open.ShowDialog();
                if (condtion)
                {
                    FI = new FileInfo(open.FileName.ToString());
                    // The extension is compared in lower case, so .BAK and .bak are both accepted.
                    if (!FI.Extension.ToLower().Equals(".bak"))
                    { throw new Exception("Invalid File Extension " + FI.Name + ". Supported Extension BAK"); }
                }
            }
            catch (Exception ex) { throw ex; }
            return FI;
        }

        /// <summary>
        /// Returns an empty list on cancel, otherwise the MDF first and then the LDF, each only if
        /// it was found among the two chosen files.
        /// </summary>
        public static List<FileInfo> BrowseSQLAttachedDatabase()
        {
            List<FileInfo> FIlist = new List<FileInfo>();
            var open = new Microsoft.Win32.OpenFileDialog();
            open.InitialDirectory = "C:\\";
            open.RestoreDirectory = true;
            open.FilterIndex = 1;
            open.CheckFileExists = true;
            open.CheckPathExists = true;
            open.ReadOnlyChecked = true;
            open.ShowReadOnly = true;
            open.Multiselect = false;
            open.Title = "Please select SQL Database MDF and LDF Files";
            open.DefaultExt = "";
            open.Filter = "SQL MDF and LDF Files |*.mdf;*.ldf";
            // This later assignment overrides the earlier Multiselect=false, so several files can
            // be picked.
            open.Multiselect = true;
            string mdfFile = "", ldfFile = "";
            bool condtion = (bool)open.ShowDialog();
            if (condtion)
            {
                // Exactly two files must be chosen; one file or three throw before any extension
                // is checked.
                if (!open.SafeFileNames.Length.Equals(2))
                { throw new Exception("Please select the file for \"MDF/LDF\" which is a must."); }
                if (open.SafeFileNames.Length.Equals(2))
                {
                    // Each of the two files is classified by lower-cased extension; if both are
                    // .mdf, the second one overwrites the first and no LDF is returned.
                    if (new FileInfo(open.FileNames[0].ToString()).Extension.ToLower().Equals(".mdf")) { mdfFile = open.FileNames[0].ToString(); }
                    else if (new FileInfo(open.FileNames[0].ToString()).Extension.ToLower().Equals(".ldf")) { ldfFile = open.FileNames[0].ToString(); }
                    if (new FileInfo(open.FileNames[1].ToString()).Extension.ToLower().Equals(".mdf")) { mdfFile = open.FileNames[1].ToString(); }
                    else if (new FileInfo(open.FileNames[1].ToString()).Extension.ToLower().Equals(".ldf")) { ldfFile = open.FileNames[1].ToString(); }

                    // Only when neither file matched is this an error; one match still returns a
                    // one-item list.
                    if (mdfFile.Equals("") && ldfFile.Equals(""))
                    { throw new Exception("The selected file extension is not for \"MDF/LDF\"."); }
                    if (!mdfFile.Equals("")) { FIlist.Add(new FileInfo(mdfFile)); }
                    if (!ldfFile.Equals("")) { FIlist.Add(new FileInfo(ldfFile)); }
                }
            }
            return FIlist;
        }
    }
}
