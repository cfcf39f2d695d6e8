/*
 * Static helpers for one tool: checking a login against user_master, taking a zipped database
 * backup and recording it in two settings tables, reading the server's current date as text, and
 * showing open-file dialogs that pick a .bak file or an MDF/LDF pair. The methods keep no state of
 * their own. Each database call gets its connection from SQLConnection.getServerConnection, and
 * the backup reads its server settings from CalleriaSoft.Common.GlobalVariables after ReadINI.
 * Failures surface as exceptions, except in the backup method, which collects its progress and
 * errors in the text it returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Win32;

using CalleriaSoft.Common;
using CalleriaSoft.Utilities;

namespace Calleria.Tools.Common
{
    public static class ApplicationCommon
    {
        /// <summary>
        /// Chooses which row of dbo.ufn_date_list GetServerDateTime reads: ymd selects "Today-YMD"
        /// and dmy selects "Today-DMY".
        /// </summary>
        public enum ServerDateTimeFormat : int
        {
            ymd = 0,
            dmy = 1
        }        

        /// <summary>
        /// Returns normally when the name and password match exactly one active user, and throws an
        /// Exception with a user-facing message otherwise, so callers treat any exception as a
        /// failed login. A null name or password fails at Trim with a NullReferenceException.
        /// </summary>
        public static void ApplicationLoginPassword(string UserName, string Password)
        {
            // The blank checks use the trimmed text, so a name of only spaces counts as empty,
            // while the query below uses the name untrimmed.
            int UserName_length = UserName.Trim().Length;
            if (UserName_length.Equals(0))
            {
                throw new Exception("User name is empty. Please enter the user name.");
            }

            int Password_length = Password.Trim().Length;
            if (Password_length.Equals(0))
            {
                throw new Exception("Password is empty. Please enter the password.");
            }            

            // The stored um_password is compared in encrypted form, so the typed password is
            // encrypted the same way before the comparison.
            string PasswordEncrypt = CryptoGraphyForDBSetting.EncryptText(Password);

            // Apostrophes are doubled so a name such as O'Neil stays inside the quoted SQL
            // literal. Only rows with um_status=1 are read.
            DataTable dt_userMaster = SQLDT.dataTable("select um_name, um_password from user_master where um_status=1 and um_name='" + UserName.Replace("'", "''") + "'", SQLConnection.getServerConnection(500, ""), 500);
            int rows_userMaster = dt_userMaster.Rows.Count;
            // Exactly one row is needed: no match and a duplicated active name both end as
            // "Invalid user name."
            if (!rows_userMaster.Equals(1))
            {
                throw new Exception("Invalid user name.");
            }

            // The password check runs in memory over the single fetched row with DataTable.Select,
            // not in a second query.
            DataRow[] dr_userMaster = dt_userMaster.Select("um_password='" + PasswordEncrypt + "'", "");
            if (!dr_userMaster.Length.Equals(1))
            {
                throw new Exception("Invalid password.");
            }
        }

        /// <summary>
        /// Takes a full backup into DatabaseBackupCollectionParentPath, zips it, records the result
        /// in backup_setting and database_backup_system_registry for systemID, then deletes every
        /// other file in that folder. Returns a log with one entry per step. Errors thrown inside
        /// the main try are caught, written to backup_setting and appended to the log instead of
        /// being raised.
        /// </summary>
        public static string melteLorDBBackupTaken(string DatabaseBackupCollectionParentPath, string systemID)
        { 
            StringBuilder sb = new StringBuilder();
            // Quoted once for all three SQL statements below. A null systemID stays null and
            // concatenates as an empty string, so the where clauses then match bs_system_id='' and
            // dbsr_system_id=''.
            string systemIDSql = systemID == null ? null : systemID.Replace("'", "''");
            try
            {
                // Loads the server name, instance, port, credentials, database name and install
                // path used by the backup and zip calls below.
                CalleriaSoft.Common.GlobalVariables.ReadINI();

                string backupLoc = DatabaseBackupCollectionParentPath;

                // The name is "vstsvc_" plus day, month, year, "_", hour, minute and second. "0#"
                // pads to two digits and "000#" to four, so day 5 gives "05" and hour 9 gives
                // "09".
                string backupFileName = "vstsvc_" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("000#") + "_" + DateTime.Now.Hour.ToString("0#") + DateTime.Now.Minute.ToString("0#") + DateTime.Now.Second.ToString("0#");
                sb.AppendLine("Backup taken : " + backupLoc + "\\" + backupFileName + ".bak");

                string filepath = SQLDB.NormalTakeBackup(CalleriaSoft.Common.GlobalVariables.ServerName, CalleriaSoft.Common.GlobalVariables.SqlInstanceName, CalleriaSoft.Common.GlobalVariables.SqlPort, CalleriaSoft.Common.GlobalVariables.SqlUserId, CalleriaSoft.Common.GlobalVariables.SqlPassword, CalleriaSoft.Common.GlobalVariables.SqlDatabaseName, backupLoc, backupFileName, false, "VSTDBMaintain-");
                // Everything after the backup runs only if the returned path exists on disk;
                // otherwise nothing is zipped, recorded or deleted, and only a log line is added.
                if (File.Exists(filepath))
                {
                    sb.AppendLine(Environment.NewLine + "Backup taken completed : " + filepath);

                    //Write the Last Day of Backup Taken & Path in local ini file
                    try
                    {
                        // A failure here is ignored so the zip and the table updates still run.
                        DBBackupFinderIni.write(BackupIniSectionName.MelteLor, backupLoc);
                    }
                    catch { }

                    //Zip
                    string zipFileWithPath = "";
                    try
                    {
                        sb.AppendLine(Environment.NewLine + "Database backup file ziping process started." + filepath);
                        // Every ".bak" in the path becomes ".zip", so the archive sits beside the
                        // backup with the same base name.
                        zipFileWithPath = filepath.Replace(".bak", ".zip");
                        sevenZip.zip(CalleriaSoft.Common.GlobalVariables.installpath + "\\Zip", zipFileWithPath, filepath, "", false);
                        if (File.Exists(zipFileWithPath))
                        {
                            // The .bak is deleted only when a non-empty zip exists. An empty or
                            // missing zip leaves zipFileWithPath pointing at the .bak, so later
                            // steps keep the uncompressed file.
                            if (new FileInfo(zipFileWithPath).Length > 0)
                            {
                                File.Delete(filepath);
                            }
                            else
                            {
                                zipFileWithPath = filepath;
                            }
                        }
                        else
                        {
                            zipFileWithPath = filepath;
                        }
                    }
                    catch (Exception exp)
                    {
                        // A zip error is logged and the method carries on to the table updates.
                        // zipFileWithPath may then still hold the .zip name, so the existence
                        // check at registryFile decides which path is recorded.
                        sb.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(exp));
                    }

                    // On success the backup time and location are set, and the error timestamp and
                    // text that the catch block below writes are reset.
                    string cmdText = "update backup_setting set bs_meltelor_backup_date_time=getdate(), bs_meltelor_backup_log_ts='1900-01-01', bs_meltelor_backup_log='', bs_meltelor_backup_location='" + backupLoc.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + systemIDSql + "'";
                    SQLCMD.executeNonQuery(cmdText, SQLConnection.getServerConnection(500, ""), 500);
                    sb.AppendLine(Environment.NewLine + "Status update backup setting table");

                    string backupLog = "MelteLor backup taken save in backup folder.";
                    // Records the zip when it exists and falls back to the .bak path otherwise.
                    string registryFile = File.Exists(zipFileWithPath) ? zipFileWithPath : filepath;
                    cmdText = "update database_backup_system_registry set dbsr_backup_ts=getdate(), dbsr_backup_log='" + backupLog + "', dbsr_backup_file_in_server_location='" + registryFile.Replace("'", "''") + "', dbsr_backup_download_ts=getdate(), dbsr_backup_download_location='" + registryFile.Replace("'", "''") + "', dbsr_backup_download_log='" + backupLog + "' where dbsr_system_id='" + systemIDSql + "'";
                    SQLCMD.executeNonQuery(cmdText, SQLConnection.getServerConnection(500, ""), 500);
                    sb.AppendLine(Environment.NewLine + "Status update backup system registry setting");

                    //2. Delete oldup backup file, zip file not folder. otherwise taken more space.
                    DirectoryInfo dir = new DirectoryInfo(backupLoc);
                    // Every top-level file in the backup folder except the new .bak and .zip paths
                    // is deleted, whatever its age; subfolders are left as they are.
                    FileInfo[] filesInDir = dir.GetFiles().OrderBy(p => p.CreationTime).ToArray();
                    foreach (FileInfo file in filesInDir)
                    {
                        if (!file.FullName.Equals(filepath) && !file.FullName.Equals(zipFileWithPath))
                        {
                            file.Delete();
                        }
                    }
                }
                else
                {
                    sb.AppendLine(Environment.NewLine + "After backup taken file not found : " + filepath);
                }
            }
            catch (Exception exp)
            {
                // If this update itself fails, that failure is ignored so the log collected so
                // far is still returned.
                try
                {
                    // The exception message, with apostrophes doubled, is stored as the error log
                    // in backup_setting.
                    SQLCMD.executeNonQuery("update backup_setting set bs_meltelor_backup_log_ts=getdate(), bs_meltelor_backup_log='" + exp.Message.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + systemIDSql + "'", SQLConnection.getServerConnection(500, ""), 500);
                }
                catch { }
                sb.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(exp));
            }     
            return sb.ToString();
        }

        /// <summary>
        /// Return servre datetime
        /// </summary>
        /// <param name="sdtf"></param> requested date format
        public static string GetServerDateTime(ServerDateTimeFormat sdtf)
        {
            // Any value other than dmy, including an undefined cast such as
            // (ServerDateTimeFormat)5, reads "Today-YMD". The text comes from dbo.ufn_date_list on
            // the server, so it follows the server's clock, not this machine's.
            string parameterName = "Today-YMD";
            if (sdtf == ServerDateTimeFormat.dmy)
            {
                parameterName = "Today-DMY";
            }

            object o = SQLCMD.executeScalar("select value from dbo.ufn_date_list() where name='" + parameterName + "'", SQLConnection.getServerConnection(500, ""), 5000);
            // A missing row gives null, which becomes an empty string rather than an exception.
            o = o == null ? "" : o;
            return o.ToString();
        }

        /// <summary>
        /// Browse For Restore Database 
        /// Multipl Database not selected
        /// Only One
        /// </summary>
        public static FileInfo BrowseSQLRestoreDatabase()
        {
            // Stays null when the dialog is cancelled, so callers receive null when no file was
            // chosen.
            FileInfo fileInfo = null;
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.InitialDirectory = "C:\\";
                ofd.RestoreDirectory = true;
                ofd.FilterIndex = 1;
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                ofd.ReadOnlyChecked = true;
                ofd.ShowReadOnly = true;
                ofd.Multiselect = false;
                ofd.Title = "Please select SQL backup File";
                ofd.DefaultExt = "bak";
                ofd.Filter = "SQL Backup Files (*.bak)|*.bak";

                var result = ofd.ShowDialog();
                // ShowDialog of Microsoft.Win32.OpenFileDialog returns bool?, so both false and
                // null skip this block.
                if (result == true)
                {
                    fileInfo = new FileInfo(ofd.FileName.ToString());
                    // The filter lists only *.bak, but a typed name can still carry another
                    // extension. The lower-cased comparison accepts ".BAK" and rejects anything
                    // else with an exception.
                    if (!fileInfo.Extension.ToLower().Equals(".bak"))
                    {
                        throw new Exception("Invalid File Extension " + fileInfo.Name + ". Supported Extension BAK");
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }

            return fileInfo;
        }

        /// <summary>
        /// Browse SQL Attached Database
        /// More than one database selected.
        /// </summary>
        public static List<FileInfo> BrowseSQLAttachedDatabase()
        {
            #region New Logic (BAK restore not avaialbe)
            // Stays empty when the dialog is cancelled. Otherwise it holds the chosen .mdf path
            // first and the .ldf path second, when each is present.
            List<FileInfo> fileInfoList = new List<FileInfo>();
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = "C:\\";
            ofd.RestoreDirectory = true;
            ofd.FilterIndex = 1;
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.ReadOnlyChecked = true;
            ofd.ShowReadOnly = true;
            ofd.Multiselect = false;
            ofd.Title = "Please select SQL Database MDF and LDF Files";
            ofd.DefaultExt = "";
            ofd.Filter = "SQL MDF and LDF Files |*.mdf;*.ldf";
            ofd.Multiselect = true;

            string MDF_path = "";
            string LDF_path = "";
            var result = ofd.ShowDialog();
            if (result == true)
            {
                int FileName_length = ofd.SafeFileNames.Length;
                // Exactly two files are required; one file or three files throw before any
                // extension is examined.
                if (!FileName_length.Equals(2))
                {
                    throw new Exception("Please select the file for \"MDF/LDF\" which is a must.");
                }
                if (ofd.SafeFileNames.Length.Equals(2))
                {
                    // Each of the two files is classified by extension on its own. If both are
                    // .mdf, or both .ldf, the second overwrites the first and only one entry is
                    // returned. A file with any other extension is left out, so a.mdf with b.txt
                    // returns only a.mdf.
                    if (new FileInfo(ofd.FileNames[0].ToString()).Extension.ToLower().Equals(".mdf"))
                    {
                        MDF_path = ofd.FileNames[0].ToString();
                    }
                    else if (new FileInfo(ofd.FileNames[0].ToString()).Extension.ToLower().Equals(".ldf"))
                    {
                        LDF_path = ofd.FileNames[0].ToString();
                    }
                    if (new FileInfo(ofd.FileNames[1].ToString()).Extension.ToLower().Equals(".mdf"))
                    {
                        MDF_path = ofd.FileNames[1].ToString();
                    }
                    else if (new FileInfo(ofd.FileNames[1].ToString()).Extension.ToLower().Equals(".ldf"))
                    {
                        LDF_path = ofd.FileNames[1].ToString();
                    }
                    // Only a pair with neither an .mdf nor an .ldf is rejected here.
                    if (MDF_path.Equals("") && LDF_path.Equals(""))
                    {
                        throw new Exception("The selected file extension is not for \"MDF/LDF\".");
                    }
                    if (!MDF_path.Equals(""))
                        fileInfoList.Add(new FileInfo(MDF_path));
                    if (!LDF_path.Equals(""))
                        fileInfoList.Add(new FileInfo(LDF_path));
                }
            }
            #endregion

            return fileInfoList;
        }
    }
}
