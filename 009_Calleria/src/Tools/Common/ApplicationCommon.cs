/*
 * Static helpers for the tools' database work: checking a login against user_master, taking a
 * backup of the database configured in GlobalVariables and recording it, reading the server's
 * current date as text, and picking backup or MDF/LDF files through a file dialog. The backup
 * method reads INI settings, writes the backup file, zips it, updates backup_setting and
 * database_backup_system_registry, and then clears the backup folder of everything but the new
 * file. Every database call goes through SQLConnection.getServerConnection(ConnectionNumber._500_,
 * ""). The login and browse methods report problems by throwing an Exception whose message can be
 * shown to the user, while the backup method reports everything through its returned text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using ProgBar;
using CalleriaSoft.Common;
using CalleriaSoft.Utilities;
using Microsoft.Win32;

namespace Calleria.Tools.Common
{
    public static class ApplicationCommon
    {
        /// <summary>
        /// The order of date parts wanted from GetServerDateTime: year-month-day or day-month-year.
        /// </summary>
        public enum ServerDateTimeFormat
        {
            ymd,
            dmy
        }

        /// <summary>
        /// Returns nothing on success and throws an Exception with a user-facing message at the
        /// first failed check. The checks are, in order: a blank name, a blank password, no single
        /// active (um_status=1) user with that name, or a stored password that differs from the
        /// encrypted input. Whitespace-only input counts as blank because the length is taken after
        /// Trim.
        /// </summary>
        public static void ApplicationLoginPassword(string UserName, string Password)
        {
            int intValue = UserName.Trim().Length;
            if (intValue.Equals(0))
                throw new Exception("User name is empty. Please enter the user name.");

            intValue = Password.Trim().Length;
            if (intValue.Equals(0))
                throw new Exception("Password is empty. Please enter the password.");

            // The stored um_password is compared with the encrypted form of the input, so both
            // must come from the same CryptoGraphyForDBSetting.EncryptText.
            string encPassword = CryptoGraphyForDBSetting.EncryptText(Password);
            // Single quotes in the name are doubled so that the name stays one SQL string literal.
            DataTable dtUser = SQLDT.dataTable("select um_name, um_password from user_master where um_status=1 and um_name='" + UserName.Replace("'", "''") + "'", SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);

            intValue = dtUser.Rows.Count;
            // Zero rows and duplicate active names both fail here with the same message.
            if (!intValue.Equals(1))
                throw new Exception("Invalid user name.");

            // The password is matched in memory with a DataTable filter expression, whose string
            // literals also use single quotes, so the quotes are doubled here too; a null
            // encryption result is treated as an empty string.
            DataRow[] dr1 = dtUser.Select("um_password='" + (encPassword ?? "").Replace("'", "''") + "'", "");

            if (!dr1.Length.Equals(1))
                throw new Exception("Invalid password.");
        }

        /// <summary>
        /// Takes a full backup into DatabaseBackupCollectionParentPath and returns a multi-line log
        /// of each step. Failures inside the steps are caught: the exception message is stored in
        /// backup_setting for this system and its trace is added to the returned log, so callers
        /// learn of a failure only from the text.
        /// </summary>
        public static string melteLorDBBackupTaken(string DatabaseBackupCollectionParentPath, string systemID)
        {
            StringBuilder sbMessage = new StringBuilder();
            // Quote-doubled once and reused in every statement that filters on the system ID; a
            // null ID becomes an empty string.
            string safeSystemID = (systemID ?? "").Replace("'", "''");
            try
            {

                // Loads the server, instance, port, credentials and database name into
                // GlobalVariables; the backup call below reads them, so this must run first.
                CalleriaSoft.Common.GlobalVariables.ReadINI();

                string backupLocation = DatabaseBackupCollectionParentPath;
               
                // Backup File Name
                string backupFileFullPath;
                // The name follows the pattern vstsvc_ddMMyyyy_HHmmss, built from separate
                // DateTime.Now reads; for example day 5 and hour 9 become "05" and "09", and the
                // "000#" format pads the year to four digits.
                string filename = "vstsvc_" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("000#") + "_" + DateTime.Now.Hour.ToString("0#") + DateTime.Now.Minute.ToString("0#") + DateTime.Now.Second.ToString("0#");
                // Logs the planned path; the file actually written is the path that
                // NormalTakeBackup returns, and that is the path the existence check below uses.
                sbMessage.AppendLine("Backup taken : " + backupLocation + "\\" + filename + ".bak");

                // full backup
                backupFileFullPath = SQLDB.NormalTakeBackup(CalleriaSoft.Common.GlobalVariables.ServerName, CalleriaSoft.Common.GlobalVariables.SqlInstanceName, CalleriaSoft.Common.GlobalVariables.SqlPort, CalleriaSoft.Common.GlobalVariables.SqlUserId, CalleriaSoft.Common.GlobalVariables.SqlPassword, CalleriaSoft.Common.GlobalVariables.SqlDatabaseName, backupLocation, filename, false, "VSTDBMaintain-");

                if (File.Exists(backupFileFullPath))
                {
                    sbMessage.AppendLine(Environment.NewLine + "Backup taken completed : " + backupFileFullPath);

                    // backup to ini setting
                    try
                    {
                        // Records the backup folder in the INI; any error here is ignored, so the
                        // backup still counts as taken.
                        DBBackupFinderIni.write(BackupIniSectionName.MelteLor, backupLocation);
                    }
                    catch { }

                    string backupFileZipFullPath = "";
                    try
                    {
                        sbMessage.AppendLine(Environment.NewLine + "Database backup file ziping process started." + backupFileFullPath);
                        ///  zip
                        backupFileZipFullPath = backupFileFullPath.Replace(".bak", ".zip");
                        sevenZip.zip(CalleriaSoft.Common.GlobalVariables.installpath + "\\Zip", backupFileZipFullPath, backupFileFullPath, "", false);
                        
                        ///  Check
                        if (File.Exists(backupFileZipFullPath))
                        {
                            // Only a non-empty archive replaces the .bak. After this block,
                            // backupFileZipFullPath names whichever file is kept, zip or bak.
                            FileInfo fileZip = new FileInfo(backupFileZipFullPath);
                            if (fileZip.Length > 0)
                            {
                                File.Delete(backupFileFullPath);
                            }
                            else
                            {
                                backupFileZipFullPath = backupFileFullPath;
                            }
                        }
                        else
                        {
                            backupFileZipFullPath = backupFileFullPath;
                        }

                    }
                    catch (Exception ex)
                    {
                        // A zip failure is logged but does not stop the status updates or the
                        // folder cleanup that follow.
                        sbMessage.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(ex));
                    }


                    string sql;
                    /// Backup setting table status update
                    sql = "update backup_setting set bs_meltelor_backup_date_time=getdate(), bs_meltelor_backup_log_ts='1900-01-01', bs_meltelor_backup_log='', bs_meltelor_backup_location='" + (backupLocation ?? "").Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + safeSystemID + "'";
                    SQLCMD.executeNonQuery(sql, SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);
                    sbMessage.AppendLine(Environment.NewLine + "Status update backup setting table");

                    ///  DBSR Registry Setting

                    string message = "MelteLor backup taken save in backup folder.";
                    // Records the zip when it exists, otherwise the .bak, as both the server
                    // location and the download location.
                    string safeBackupFileFullPath = (File.Exists(backupFileZipFullPath) ? backupFileZipFullPath : backupFileFullPath).Replace("'", "''");
                    sql = "update database_backup_system_registry set dbsr_backup_ts=getdate(), dbsr_backup_log='" + message + "', dbsr_backup_file_in_server_location='" + safeBackupFileFullPath + "', dbsr_backup_download_ts=getdate(), dbsr_backup_download_location='" + safeBackupFileFullPath + "', dbsr_backup_download_log='" + message + "' where dbsr_system_id='" + safeSystemID + "'";
                    SQLCMD.executeNonQuery(sql, SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);
                    sbMessage.AppendLine(Environment.NewLine + "Status update backup system registry setting");

                    // backup folder
                    DirectoryInfo dir = new DirectoryInfo(backupLocation);
                    // Deletes every other file in the backup folder and keeps only the .bak and
                    // .zip paths from this run, so after each success the folder holds just the
                    // newest backup.
                    FileInfo[] filesCreated = dir.GetFiles().OrderBy(p => p.CreationTime).ToArray();
                    foreach (var file in filesCreated)
                    {
                        if (!file.FullName.Equals(backupFileFullPath))
                        {
                            if (!file.FullName.Equals(backupFileZipFullPath))
                            {
                                file.Delete();
                            }
                        }
                    }

                }
                else
                {
                    // No status table is updated when the backup file is missing; only the log
                    // text reports it.
                    sbMessage.AppendLine(Environment.NewLine + "After backup taken file not found : " + backupFileFullPath);
                }



            }
            catch (Exception ex)
            {
                string sql;
                // Stores only the top-level exception message, with the current server time, in
                // the same system row that the success path updates.
                sql = "update backup_setting set bs_meltelor_backup_log_ts=getdate(), bs_meltelor_backup_log='" + ex.Message.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + safeSystemID + "'";
                SQLCMD.executeNonQuery(sql, SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 500);

                sbMessage.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(ex));
            }
            return sbMessage.ToString();
        }

        /// <summary>
        /// Returns the server's current date as text in the chosen part order, read from the
        /// dbo.ufn_date_list() row named Today-YMD or Today-DMY. A missing row gives an empty
        /// string, and a database null also prints as empty.
        /// </summary>
        public static string GetServerDateTime(ServerDateTimeFormat sdtf)
        {
            string sdt = "Today-YMD";
            if (sdtf == ServerDateTimeFormat.dmy)
            {
                sdt = "Today-DMY";
            }
            object todayDate = SQLCMD.executeScalar("select value from dbo.ufn_date_list() where name='" + sdt + "'", SQLConnection.getServerConnection(ConnectionNumber._500_, ""), 5000);
            todayDate = (todayDate == null) ? "" : todayDate;
            return todayDate.ToString();
        }

        /// <summary>
        /// Shows a single-select dialog for a .bak file and returns that file, or null when the
        /// user cancels. If the chosen file's extension is not .bak (compared case-insensitively),
        /// it throws an Exception that names the file.
        /// </summary>
        public static FileInfo BrowseSQLRestoreDatabase()
        {
            FileInfo _returnBakFile = null;
            try
            {

                Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.InitialDirectory = @"C:\";
                fileDialog.RestoreDirectory = true;
                fileDialog.FilterIndex = 1; //default index
                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;
                fileDialog.ReadOnlyChecked = true;
                fileDialog.ShowReadOnly = true;
                fileDialog.Multiselect = false;

                fileDialog.Title = "Please select SQL backup File";
                fileDialog.DefaultExt = "bak"; //defualt extension
                fileDialog.Filter = "SQL Backup Files (*.bak)|*.bak"; //filter extenstion

                // ShowDialog returns a nullable bool; only true means a file was confirmed, so
                // false and null both leave the result null.
                Nullable<bool> result = fileDialog.ShowDialog();
                if (result == true)
                {
                    _returnBakFile = new FileInfo(fileDialog.FileName.ToString());

                    if (!_returnBakFile.Extension.ToLower().Equals(".bak"))
                    {
                        throw new Exception("Invalid File Extension " + _returnBakFile.Name + ". Supported Extension BAK");
                    }

                }

            }
            catch (Exception exFile)
            {
                throw exFile;
            }
            return _returnBakFile;
        }

        /// <summary>
        /// Lets the user pick the data and log files of a database. Cancelling returns an empty
        /// list; otherwise exactly two files must be chosen, and the list holds the .mdf path first
        /// and then the .ldf path, each only if one was found.
        /// </summary>
        public static List<FileInfo> BrowseSQLAttachedDatabase()
        {

            List<FileInfo> _returnMDFandLDFFile = new List<FileInfo>();

            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.InitialDirectory = @"C:\";
            fileDialog.RestoreDirectory = true;
            fileDialog.FilterIndex = 1; //default index
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            fileDialog.ReadOnlyChecked = true;
            fileDialog.ShowReadOnly = true;
            fileDialog.Multiselect = false;

            fileDialog.Title = "Please select SQL Database MDF and LDF Files";
            fileDialog.DefaultExt = ""; //defualt extension
            fileDialog.Filter = "SQL MDF and LDF Files |*.mdf;*.ldf"; //filter extenstion
            // This later assignment is the one in effect, so the dialog allows several files.
            fileDialog.Multiselect = true;
            string tmdf = "";
            string tldf = "";

            Nullable<bool> result = fileDialog.ShowDialog();
            if (result == true)
            {

                if (fileDialog.SafeFileNames.Length != 2)
                {
                    throw new Exception("Please select the file for \"MDF/LDF\" which is a must.");
                }
                if (fileDialog.SafeFileNames.Length.Equals(2))
                {

                    // Each of the two files is sorted by its extension, and if both share an
                    // extension the second overwrites the first; picking a.mdf and b.mdf yields a
                    // list holding only b.mdf.
                    if (new FileInfo(fileDialog.FileNames[0].ToString()).Extension.ToLower().Equals(".mdf"))
                    {
                        tmdf = fileDialog.FileNames[0].ToString();
                    }
                    else if (new FileInfo(fileDialog.FileNames[0].ToString()).Extension.ToLower().Equals(".ldf"))
                    {
                        tldf = fileDialog.FileNames[0].ToString();
                    }
                    if (new FileInfo(fileDialog.FileNames[1].ToString()).Extension.ToLower().Equals(".mdf"))
                    {
                        tmdf = fileDialog.FileNames[1].ToString();
                    }
                    else if (new FileInfo(fileDialog.FileNames[1].ToString()).Extension.ToLower().Equals(".ldf"))
                    {
                        tldf = fileDialog.FileNames[1].ToString();
                    }
                    // Throws only when neither file matched; a single match still returns a
                    // one-item list.
                    if (tmdf.Equals("") && tldf.Equals(""))
                    {
                        throw new Exception("The selected file extension is not for \"MDF/LDF\".");
                    }
                    if (!tmdf.Equals(""))
                        _returnMDFandLDFFile.Add(new FileInfo(tmdf));
                    if (!tldf.Equals(""))
                        _returnMDFandLDFFile.Add(new FileInfo(tldf));
                }

            }

            return _returnMDFandLDFFile;

        }
    }
}
