/*
 * Static helpers for checking a login, taking and bookkeeping a full database backup, reading the
 * server's date as text, and picking SQL backup or data files with open-file dialogs. Every
 * database call goes through SQLDT or SQLCMD over SQLConnection.getServerConnection. The backup
 * path also reads server, instance, port and credentials from GlobalVariables, which
 * GlobalVariables.ReadINI loads first. The dialog helpers return FileInfo values and throw when a
 * selection does not have the expected extensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using CalleriaSoft.Common;

namespace Calleria.Tools.Common
{
    public static class ApplicationCommon
    {
        /// <summary>
        /// Chooses the row of dbo.ufn_date_list that GetServerDateTime reads: ymd picks the row
        /// named Today-YMD and dmy picks Today-DMY.
        /// </summary>
        public enum ServerDateTimeFormat { ymd, dmy };
        /// <summary>
        /// Returns normally when the credentials match and throws otherwise, so the exception
        /// message is the only sign of which check failed. The checks run in this order: blank user
        /// name, blank password, exactly one active (um_status=1) user row, then exactly one row
        /// whose stored password equals the encrypted input.
        /// </summary>
        public static void ApplicationLoginPassword(string UserName, string Password)
        {
            int length = UserName.Trim().Length;
            if (length.Equals(0))
                throw new Exception("User name is empty. Please enter the user name.");
            length = Password.Trim().Length;
            if (length.Equals(0))
                throw new Exception("Password is empty. Please enter the password.");

            // Stored passwords are compared in encrypted form, so the input is encrypted with the
            // same CryptoGraphyForDBSetting routine before the match below.
            string encpassword = CryptoGraphyForDBSetting.EncryptText(Password);
            DataTable dt = SQLDT.dataTable("select um_name, um_password from user_master where um_status=1 and um_name='" + UserName.Replace("'", "''") + "'", SQLConnection.getServerConnection(500, ""), 500);
            length = dt.Rows.Count;
            // No rows means there is no active user by that name. More than one row also fails
            // here, so a name shared by several active users can never log in.
            if (!length.Equals(1))
                throw new Exception("Invalid user name.");

            // The filter runs in memory with DataTable.Select over the single fetched row, so it
            // yields at most one row.
            DataRow[] drs = dt.Select("um_password='" + encpassword + "'", "");
            if (!drs.Length.Equals(1))
                throw new Exception("Invalid password.");
        }

        /// <summary>
        /// Backs up the database into DatabaseBackupCollectionParentPath, zips the result, records
        /// the location and time in the INI and in two tables, then deletes every other file in
        /// that folder. It returns the log collected in sb. Errors are caught, written to the log
        /// columns of backup_setting and appended to the log rather than thrown.
        /// </summary>
        public static string melteLorDBBackupTaken(string DatabaseBackupCollectionParentPath, string systemID)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Apostrophes in systemID are doubled and null becomes empty, because the value is
            // placed inside every WHERE clause below.
            string safeSystemID = (systemID ?? "").Replace("'", "''");
            try
            {
                // Reloads GlobalVariables from the INI so that the connection values passed to
                // NormalTakeBackup are current.
                GlobalVariables.ReadINI();
                string bakfilenamepath = DatabaseBackupCollectionParentPath;
                // Builds vstsvc_ followed by day, month and four-digit year, an underscore, then
                // hour, minute and second from the local clock. The 0# and 000# formats pad each
                // part to two or four digits, so 9:07:03 becomes 090703.
                string filename = "vstsvc_" + DateTime.Now.Day.ToString("0#") +
                    DateTime.Now.Month.ToString("0#") +
                    DateTime.Now.Year.ToString("000#") + "_" +
                    DateTime.Now.Hour.ToString("0#") +
                    DateTime.Now.Minute.ToString("0#") +
                    DateTime.Now.Second.ToString("0#");

                // Logs the intended path before the backup runs. The file actually written is the
                // path NormalTakeBackup returns.
                sb.AppendLine("Backup taken : " + bakfilenamepath + "\\" + filename + ".bak");
                // outString is taken as the full path of the written .bak file. Only its existence
                // on disk decides success below, so a backup that produced no file takes the else
                // branch without any exception.
                string outString = SQLDB.NormalTakeBackup(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, GlobalVariables.SqlDatabaseName, bakfilenamepath, filename, false, "VSTDBMaintain-");

                if (File.Exists(outString))
                {
                    sb.AppendLine(System.Environment.NewLine + "Backup taken completed : " + outString);

                    //* Update in DBBACKUPFINDER.INI File
                    try { DBBackupFinderIni.write(BackupIniSectionName.MelteLor, bakfilenamepath); }
                    catch { }

                    //* Zip The Database
                    string outZipFile = "";
                    // A zip failure is logged but does not stop the method. The database updates
                    // below still run and record the .bak path instead.
                    try
                    {
                        sb.AppendLine(System.Environment.NewLine + "Database backup file ziping process started." + outString);

                        // The zip is written beside the backup, with .zip in place of .bak in the
                        // path.
                        outZipFile = outString.Replace(".bak", ".zip");
                        sevenZip.zip(GlobalVariables.installpath + "\\Zip", outZipFile, outString, "", false);
                        if (File.Exists(outZipFile))
                        {
                            // The .bak is deleted only when the zip exists and is not empty.
                            // Otherwise outZipFile falls back to the .bak path, so the later
                            // updates and the cleanup keep the backup.
                            if (new FileInfo(outZipFile).Length > 0)
                                File.Delete(outString); //* Delete The File after Zip
                            else
                                outZipFile = outString;
                        }
                        else
                            outZipFile = outString;
                    }
                    catch (Exception ex) { sb.AppendLine(System.Environment.NewLine + "Error : " + ExceptionTrace.Trace(ex)); }

                    //* Update in Backup_setting.bs_meltelor_backup_date_time for Server
                    string sqlstring = "update backup_setting set bs_meltelor_backup_date_time=getdate(), bs_meltelor_backup_log_ts='1900-01-01', bs_meltelor_backup_log='', bs_meltelor_backup_location='" + (bakfilenamepath ?? "").Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + safeSystemID + "'";
                    // Marks success on the server row for this system: the backup time is set to
                    // getdate(), the log columns are reset and the folder path is stored.
                    SQLCMD.executeNonQuery(sqlstring, SQLConnection.getServerConnection(500, ""), 500);
                    sb.AppendLine(System.Environment.NewLine + "Status update backup setting table");
                    //* Update in Database_backup_system_registry.dbsr_backup_ts for Server
                    string strMessage = "MelteLor backup taken save in backup folder.";
                    // The recorded file path is the zip if it exists, otherwise the .bak. The
                    // server-location and download columns both receive the same path and message.
                    sqlstring = "update database_backup_system_registry set dbsr_backup_ts=getdate(), dbsr_backup_log='" + strMessage + "', dbsr_backup_file_in_server_location='" + (File.Exists(outZipFile) ? outZipFile : outString).Replace("'", "''") + "', dbsr_backup_download_ts=getdate(), dbsr_backup_download_location='" + (File.Exists(outZipFile) ? outZipFile : outString).Replace("'", "''") + "', dbsr_backup_download_log='" + strMessage + "' where dbsr_system_id='" + safeSystemID + "'";
                    SQLCMD.executeNonQuery(sqlstring, SQLConnection.getServerConnection(500, ""), 500);
                    sb.AppendLine(System.Environment.NewLine + "Status update backup system registry setting");

                    //* Last backup taken only keep other deleted
                    DirectoryInfo directoryInfo = new DirectoryInfo(bakfilenamepath);
                    // Every file in the folder other than the new .bak and its zip is deleted,
                    // whatever its type, so the folder should hold nothing else. Ordering by
                    // creation time does not change which files are removed.
                    FileInfo[] files = directoryInfo.GetFiles().OrderBy(p => p.CreationTime).ToArray();
                    foreach (FileInfo file in files)
                    {
                        if (!file.FullName.Equals(outString) && !file.FullName.Equals(outZipFile))
                        {
                            file.Delete();
                        }
                    }
                }
                else
                {
                    // On this branch no table or INI entry is updated. Only the log records the
                    // missing file.
                    sb.AppendLine(System.Environment.NewLine + "After backup taken file not found : " + outString);
                }
            }
            catch (Exception e)
            {
                // Stores the failure in the log columns of this system's server row. If this
                // update throws in turn, that exception leaves the method.
                string sqlstring = "update backup_setting set bs_meltelor_backup_log_ts=getdate(), bs_meltelor_backup_log='" + e.Message.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + safeSystemID + "'";
                SQLCMD.executeNonQuery(sqlstring, SQLConnection.getServerConnection(500, ""), 500);

                sb.AppendLine(System.Environment.NewLine + "Error : " + ExceptionTrace.Trace(e));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gets today's date as text from the database, choosing the row by format. A missing row
        /// gives an empty string instead of null.
        /// </summary>
        public static string GetServerDateTime(ServerDateTimeFormat sdtf)
        {
            string sqlstring = "Today-YMD";
            if (sdtf == ServerDateTimeFormat.dmy)
                sqlstring = "Today-DMY";
            // Unlike the other queries here, this call passes 5000 as its last argument.
            object ob = SQLCMD.executeScalar("select value from dbo.ufn_date_list() where name='" + sqlstring + "'", SQLConnection.getServerConnection(500, ""), 5000);
            ob = (ob == null) ? "" : ob;
            return ob.ToString();
        }

        /// <summary>
        /// Shows a single-file dialog filtered to .bak and returns the chosen file, or null when
        /// the user cancels. The extension is checked again after selection, ignoring case, and a
        /// mismatch throws.
        /// </summary>
        public static System.IO.FileInfo BrowseSQLRestoreDatabase()
        {
            System.IO.FileInfo fileInfo = null;
            try
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
                dialog.InitialDirectory = "C:\\";
                dialog.RestoreDirectory = true;
                dialog.FilterIndex = 1;
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.ReadOnlyChecked = true;
                dialog.ShowReadOnly = true;
                dialog.Multiselect = false;
                dialog.Title = "Please select SQL backup File";
                dialog.DefaultExt = "bak";
                dialog.Filter = "SQL Backup Files (*.bak)|*.bak";
                Boolean userClickedOK = dialog.ShowDialog().Value;

                if (userClickedOK)
                {
                    fileInfo = new System.IO.FileInfo(dialog.FileName.ToString());
                    if (!fileInfo.Extension.ToLower().Equals(".bak"))
                    {
                        throw new Exception("Invalid File Extension " + fileInfo.Name + ". Supported Extension BAK");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return fileInfo;
        }

        /// <summary>
        /// Returns an empty list on cancel. Otherwise exactly two files must be chosen, or the
        /// method throws. Each file is sorted by extension into the MDF slot or the LDF slot, and
        /// the list holds the MDF file first, then the LDF file.
        /// </summary>
        public static List<System.IO.FileInfo> BrowseSQLAttachedDatabase()
        {
            List<System.IO.FileInfo> fileInfos = new List<System.IO.FileInfo>();

            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.InitialDirectory = "C:\\";
            dialog.RestoreDirectory = true;
            dialog.FilterIndex = 1;
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            dialog.ReadOnlyChecked = true;
            dialog.ShowReadOnly = true;
            dialog.Multiselect = false;
            dialog.Title = "Please select SQL Database MDF and LDF Files";
            dialog.DefaultExt = "";
            dialog.Filter = "SQL MDF and LDF Files |*.mdf;*.ldf";
            // This later assignment overrides Multiselect = false above, so the dialog does accept
            // several files.
            dialog.Multiselect = true;

            string fileMdf = "", fileLdf = "";
            Boolean userClickedOK = dialog.ShowDialog().Value;
            if (userClickedOK)
            {
                int count = dialog.SafeFileNames.Length;
                if (!count.Equals(2))
                    throw new Exception("Please select the file for \"MDF/LDF\" which is a must.");

                if (dialog.SafeFileNames.Length.Equals(2))
                {
                    if (new FileInfo(dialog.FileNames[0].ToString()).Extension.ToLower().Equals(".mdf"))
                        fileMdf = dialog.FileNames[0].ToString();
                    else if (new FileInfo(dialog.FileNames[0].ToString()).Extension.ToLower().Equals(".ldf"))
                        fileLdf = dialog.FileNames[0].ToString();

                    if (new FileInfo(dialog.FileNames[1].ToString()).Extension.ToLower().Equals(".mdf"))
                        fileMdf = dialog.FileNames[1].ToString();
                    else if (new FileInfo(dialog.FileNames[1].ToString()).Extension.ToLower().Equals(".ldf"))
                        fileLdf = dialog.FileNames[1].ToString();

                    // If both files have the same type, the second one wins its slot and only one
                    // FileInfo is returned. For example, a.mdf with b.mdf gives just b.mdf. If
                    // neither file matches, the method throws here.
                    if (fileMdf.Equals("") && fileLdf.Equals(""))
                        throw new Exception("The selected file extension is not for \"MDF/LDF\".");
                    if (!fileMdf.Equals(""))
                        fileInfos.Add(new FileInfo(fileMdf));
                    if (!fileLdf.Equals(""))
                        fileInfos.Add(new FileInfo(fileLdf));
                }
            }

            return fileInfos;
        }
    }
}
