/*
 * Gathers shared helpers: SetupConfigIni reads and writes keys in a SetupConfig.ini under a
 * folder, and ApplicationCommon checks a login against user_master, takes a database backup, reads
 * the server's date text and opens file dialogs for picking .bak or .mdf/.ldf files. The backup
 * runs in a fixed order: GlobalVariables.ReadINI loads connection settings, SQLDB writes the .bak,
 * sevenZip packs it, two tables record where it went, and other files in the folder are removed.
 * Every SQL call opens its connection through SQLConnection.getServerConnection, and failures are
 * reported by throwing or, for the backup, in the returned log text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;
using GarreDor.Common;

namespace Calleria
{
    namespace Tools
    {
        namespace Common
        {
            /// <summary>
            /// Each call builds a new IniFile over the path, so this class keeps no state between
            /// calls.
            /// </summary>
            public static class SetupConfigIni
            {
                /// <summary>
                /// Uses the folder from common().getInstallPath(); a null from IniFile.Read comes
                /// back as an empty string, so callers can't tell an absent key from an empty one.
                /// </summary>
                public static string read(string keyName, string sectionName)
                {
                    string IniFilePath = new common().getInstallPath() + "\\SetupConfig.ini";
                    IniFile ini = new IniFile(IniFilePath);
                    string retVal = ini.Read(keyName, sectionName);
                    retVal = retVal == null ? "" : retVal;
                    return retVal;
                }
                /// <summary>
                /// Writes into the same install-path SetupConfig.ini that the two-argument read
                /// uses.
                /// </summary>
                public static void write(string keyName,string keyValue,string sectionName)
                {
                    string IniFilePath = new common().getInstallPath() + "\\SetupConfig.ini";
                    IniFile ini = new IniFile(IniFilePath);
                    ini.Write(keyName, keyValue, sectionName);
                }
                /// <summary>
                /// Same as the two-argument read but against the given folder; a backslash is
                /// always put between installpath and the file name, so pass the folder without a
                /// trailing one.
                /// </summary>
                public static string read(string installpath, string keyName, string sectionName)
                {
                    string IniFilePath = installpath + "\\SetupConfig.ini";
                    IniFile ini = new IniFile(IniFilePath);
                    string retVal = ini.Read(keyName, sectionName);
                    retVal = retVal == null ? "" : retVal;
                    return retVal;
                }
                /// <summary>
                /// Write counterpart of the three-argument read, for a folder other than the
                /// install path.
                /// </summary>
                public static void write(string installpath, string keyName, string keyValue, string sectionName)
                {
                    string IniFilePath = installpath + "\\SetupConfig.ini";
                    IniFile ini = new IniFile(IniFilePath);
                    ini.Write(keyName, keyValue, sectionName);
                }
            }
            public static class  ApplicationCommon
            {
                /// <summary>
                /// Returns normally only when the name and password both match; every failure is an
                /// Exception whose message can be shown to the user, so callers treat no exception
                /// as a successful login.
                /// </summary>
                public static void ApplicationLoginPassword(string UserName, string Password)
                {
                    // Trim makes a name of only spaces count as empty, but the untrimmed name is
                    // what goes into the query.
                    if (UserName.Trim().Length.Equals(0))
                        throw new Exception("User name is empty. Please enter the user name.");
                    if (Password.Trim().Length.Equals(0))
                        throw new Exception("Password is empty. Please enter the password.");
                    // The password is compared in its encrypted form, so the match works only if
                    // EncryptText gives the same text that is stored in um_password for that
                    // password.
                    string EPassword = CryptoGraphyForDBSetting.EncryptText(Password);
                    // Only active rows (um_status=1) are looked up, and single quotes in the name
                    // are doubled, so ab'c becomes ab''c inside the SQL literal.
                    DataTable dt = SQLDT.dataTable("select um_name, um_password from user_master where um_status=1 and um_name='" + UserName.Replace("'", "''") + "'", SQLConnection.getServerConnection(500,""),500);
                    // Zero rows (unknown or inactive user) and more than one row both end here.
                    if (!dt.Rows.Count.Equals(1))
                        throw new Exception("Invalid user name.");

                    // The password check runs in memory on the already fetched row through
                    // DataTable.Select, not as a second query.
                    DataRow[] drs = dt.Select("um_password='" + EPassword + "'", "");
                    if (!drs.Length.Equals(1))
                        throw new Exception("Invalid password.");
                }
                /// <summary>
                /// Backs up GlobalVariables.SqlDatabaseName into
                /// DatabaseBackupCollectionParentPath, tries to zip it, records the result for
                /// systemID in backup_setting and database_backup_system_registry, then clears
                /// other files from that folder. Progress and errors go into sb_log, which is
                /// returned; errors inside the main try are not rethrown but written to
                /// backup_setting.
                /// </summary>
                public static string melteLorDBBackupTaken(string DatabaseBackupCollectionParentPath, string systemID)
                {
                    StringBuilder sb_log = new StringBuilder();
                    try
                    {
                        // Loads the server, instance, port, credentials, database name and
                        // installpath used below; it must run before any GlobalVariables value is
                        // read.
                        GlobalVariables.ReadINI();
                        string out_dbBackupCollectionPath = DatabaseBackupCollectionParentPath;
                        // Builds vstsvc_DDMMYYYY_HHMMSS from the local clock: '0#' pads day,
                        // month, hour, minute and second to two digits and '000#' pads the year to
                        // four, so hour 7, minute 5, second 9 gives the 070509 part.
                        string out_dbBackupFileName = "vstsvc_"
                                                    + System.DateTime.Now.Day.ToString("0#")
                                                    + System.DateTime.Now.Month.ToString("0#")
                                                    + System.DateTime.Now.Year.ToString("000#")
                                                    + "_"
                                                    + System.DateTime.Now.Hour.ToString("0#")
                                                    + System.DateTime.Now.Minute.ToString("0#")
                                                    + System.DateTime.Now.Second.ToString("0#");
                        // Logged before the backup runs, so it names the intended file even if the
                        // backup later fails.
                        sb_log.AppendLine("Backup taken : " + out_dbBackupCollectionPath + "\\" + out_dbBackupFileName + ".bak");
                        string out_dbBackupFilePath = "";
                        // The returned path is the file actually written, and it is checked on
                        // disk below before anything else uses it.
                        out_dbBackupFilePath = SQLDB.NormalTakeBackup(GlobalVariables.ServerName,
                                                                GlobalVariables.SqlInstanceName,
                                                                GlobalVariables.SqlPort,
                                                                GlobalVariables.SqlUserId,
                                                                GlobalVariables.SqlPassword,
                                                                GlobalVariables.SqlDatabaseName,
                                                                out_dbBackupCollectionPath,
                                                                out_dbBackupFileName,
                                                                false,
                                                                "VSTDBMaintain-");
                        // Recording and cleanup happen only when the .bak exists; otherwise only a
                        // log line is added and both tables are left untouched.
                        if (File.Exists(out_dbBackupFilePath))
                        {
                            sb_log.AppendLine(Environment.NewLine + "Backup taken completed : " + out_dbBackupFilePath);
                            try
                            {
                                // A failure to note the folder in DBBackupFinderIni is ignored so
                                // the zip and the table updates still run.
                                DBBackupFinderIni.write(BackupIniSectionName.Manual, out_dbBackupCollectionPath);
                            }
                            catch { }

                            string zipDBBackupFilePath = "";
                            try
                            {
                                sb_log.AppendLine(Environment.NewLine + "Database backup file ziping process started." + out_dbBackupFilePath);
                                // The zip is placed beside the backup under the same name, with
                                // .zip in place of .bak.
                                zipDBBackupFilePath = out_dbBackupFilePath.Replace(".bak", ".zip");
                                sevenZip.zip(GlobalVariables.installpath + "\\Zip", zipDBBackupFilePath, out_dbBackupFilePath, "", false);

                                // The .bak is deleted only when a non-empty zip exists; a missing
                                // or zero-byte zip makes zipDBBackupFilePath fall back to the .bak
                                // path, so the .bak is kept and recorded.
                                if (File.Exists(zipDBBackupFilePath))
                                {
                                    if (new FileInfo(zipDBBackupFilePath).Length > 0)
                                    {
                                        File.Delete(out_dbBackupFilePath);
                                    }
                                    else
                                    {
                                        zipDBBackupFilePath = out_dbBackupFilePath;
                                    }
                                }
                                else
                                {
                                    zipDBBackupFilePath = out_dbBackupFilePath;
                                }
                            }
                            catch (Exception eZip)
                            {
                                // A zip error is logged and the method goes on;
                                // zipDBBackupFilePath then holds empty text or the .zip path, and
                                // the registry step below falls back to the .bak when no zip is on
                                // disk.
                                sb_log.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(eZip));
                            }

                            #region "Update to table"
                            // Stamps the server row for systemID with getdate() as the backup
                            // time, resets the log timestamp to the fixed value in the query and
                            // the log text to empty, and stores the folder.
                            string query = "update backup_setting set bs_meltelor_backup_date_time=getdate(), bs_meltelor_backup_log_ts='1900-01-01', bs_meltelor_backup_log='', bs_meltelor_backup_location='"
                                            + out_dbBackupCollectionPath.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + systemID.Replace("'", "''") + "'";
                            SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection(500,""),500);
                            sb_log.AppendLine(Environment.NewLine + "Status update backup setting table");
                            
                            string backupLogMessage="MelteLor backup taken save in backup folder.";
                            // Picks the zip when it exists on disk, else the .bak.
                            string registryBackupFilePath = File.Exists(zipDBBackupFilePath) ? zipDBBackupFilePath : out_dbBackupFilePath;
                            // The in-server location and the download location get the same path
                            // and the same message.
                            query = "update database_backup_system_registry set dbsr_backup_ts=getdate(), dbsr_backup_log='" + backupLogMessage + "', "
                                    + "dbsr_backup_file_in_server_location='" + registryBackupFilePath.Replace("'", "''") + "', "
                                    + "dbsr_backup_download_ts=getdate(), dbsr_backup_download_location='" + registryBackupFilePath.Replace("'", "''") + "', dbsr_backup_download_log='"+backupLogMessage+"' where dbsr_system_id='" + systemID.Replace("'", "''") + "'";
                            SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection(500, ""), 500);
                            sb_log.AppendLine(Environment.NewLine + "Status update backup system registry setting");
                            #endregion "Update to table"

                            #region "cleaning the backup location files"

                            // Files are listed oldest first by creation time, but every file other
                            // than the two just made is removed whatever its place in that order.
                            DirectoryInfo d = new DirectoryInfo(out_dbBackupCollectionPath);
                            var files1 = (from p in d.GetFiles() orderby p.CreationTime ascending select p).ToArray();
                            foreach (var file in files1.ToArray())
                            {
                                // FullName has this system's separators; the paths built above use '\'
                                if (!file.FullName.Equals(out_dbBackupFilePath.Replace('\\', Path.DirectorySeparatorChar)))
                                {
                                    // Everything in the folder except the new .bak and its .zip is
                                    // deleted, so the folder keeps only the latest backup;
                                    // DatabaseBackupCollectionParentPath must be a folder that
                                    // holds nothing else worth keeping.
                                    if (!file.FullName.Equals(zipDBBackupFilePath.Replace('\\', Path.DirectorySeparatorChar)))
                                    {
                                        file.Delete();
                                    }
                                }
                            }

                            #endregion "cleaning the backup location files"
                        }
                        else
                        {
                            // The path is logged so the log shows where the file was expected.
                            sb_log.AppendLine(Environment.NewLine + "After backup taken file not found : " + out_dbBackupFilePath);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from the steps above lands here and is written to
                        // bs_meltelor_backup_log with the current time; a null systemID becomes an
                        // empty string in the query. If this update itself throws, that exception
                        // leaves the method.
                        string query = "update backup_setting set bs_meltelor_backup_log_ts=getdate(), bs_meltelor_backup_log='"
                                            + e.Message.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + (systemID == null ? null : systemID.Replace("'", "''")) + "'";
                        SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection(500, ""), 500);

                        sb_log.AppendLine(Environment.NewLine + "Error : " + ExceptionTrace.Trace(e));
                    }
                    // The caller gets the whole log text on success and on failure alike; no
                    // separate value marks which one happened.
                    string log = sb_log.ToString();
                    return log;
                }
                /// <summary>
                /// Chooses which named row of dbo.ufn_date_list GetServerDateTime reads.
                /// </summary>
                public enum ServerDateTimeFormat
                {
                    ymd,
                    dmy
                }
                /// <summary>
                /// Reads the date text from the database server rather than the local clock: ymd
                /// selects the row named Today-YMD and dmy the row Today-DMY, and a null result
                /// becomes an empty string.
                /// </summary>
                public static string GetServerDateTime(ServerDateTimeFormat sdtf)
                {
                    string dateValue="Today-YMD";
                    if (sdtf.Equals(ServerDateTimeFormat.dmy))
                    {
                        dateValue = "Today-DMY";
                    }
                    object o = SQLCMD.executeScalar("select value from dbo.ufn_date_list() where name='"+ dateValue +"'", SQLConnection.getServerConnection(500, ""),5000);
                    o = o == null ? "" : o;
                    return o.ToString();
                }
                /// <summary>
                /// Returns the chosen file as a FileInfo, or null when the dialog is cancelled; a
                /// file whose extension isn't .bak in any letter case raises an Exception.
                /// </summary>
                public static FileInfo BrowseSQLRestoreDatabase()
                {
                    FileInfo fi = null;
                    try
                    {
                        Microsoft.Win32.OpenFileDialog dataFileDialog = new Microsoft.Win32.OpenFileDialog();
                        dataFileDialog.InitialDirectory = @"C:\";
                        dataFileDialog.RestoreDirectory = true;
                        dataFileDialog.FilterIndex = 1;
                        dataFileDialog.CheckFileExists = true;
                        dataFileDialog.CheckPathExists = true;
                        dataFileDialog.ReadOnlyChecked = true;
                        dataFileDialog.ShowReadOnly = true;
                        dataFileDialog.Multiselect = false;
                        dataFileDialog.Title = "Please select SQL backup File";
                        dataFileDialog.DefaultExt = "bak";
                        dataFileDialog.Filter = "SQL Backup Files (*.bak)|*.bak";
                        // ShowDialog returns a nullable bool, and only true goes on to build the
                        // FileInfo.
                        if (dataFileDialog.ShowDialog().Value)
                        {
                            fi = new FileInfo(dataFileDialog.FileName.ToString());
                            if (!fi.Extension.ToLower().Equals(".bak"))
                                throw new Exception("Invalid File Extension " + fi.Name + ". Supported Extension BAK");
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    return fi;
                }
                /// <summary>
                /// Lets the user pick the data and log files of a database to attach; the dialog
                /// must return exactly two files, and cancelling returns an empty list.
                /// </summary>
                public static List<FileInfo> BrowseSQLAttachedDatabase()
                {
                    List<FileInfo> l_fi = new List<FileInfo>();
                    Microsoft.Win32.OpenFileDialog dataFileDialog = new Microsoft.Win32.OpenFileDialog();
                    dataFileDialog.InitialDirectory = @"C:\";
                    dataFileDialog.RestoreDirectory = true;
                    dataFileDialog.FilterIndex = 1;
                    dataFileDialog.CheckFileExists = true;
                    dataFileDialog.CheckPathExists = true;
                    dataFileDialog.ReadOnlyChecked = true;
                    dataFileDialog.ShowReadOnly = true;
                    dataFileDialog.Multiselect = false;
                    dataFileDialog.Title = "Please select SQL Database MDF and LDF Files";
                    dataFileDialog.DefaultExt = "";
                    dataFileDialog.Filter = "SQL MDF and LDF Files |*.mdf;*.ldf";
                    // This later assignment wins, so multiple selection is on when the dialog
                    // opens.
                    dataFileDialog.Multiselect = true;
                    string mdf_fullpath = "", ldf_fullpath = "";
                    if (dataFileDialog.ShowDialog().Value)
                    {
                        if (!dataFileDialog.SafeFileNames.Length.Equals(2))
                            throw new Exception("Please select the file for \"MDF/LDF\" which is a must.");
                        if (dataFileDialog.SafeFileNames.Length.Equals(2))
                        {
                            // Each of the two files is sorted by extension ignoring case; if both
                            // are .mdf (or both .ldf) the second overwrites the first, and the
                            // list ends with one entry.
                            if (new FileInfo(dataFileDialog.FileNames[0].ToString()).Extension.ToLower().Equals(".mdf"))
                            {
                                mdf_fullpath = dataFileDialog.FileNames[0].ToString();
                            }
                            else if (new FileInfo(dataFileDialog.FileNames[0].ToString()).Extension.ToLower().Equals(".ldf"))
                            {
                                ldf_fullpath = dataFileDialog.FileNames[0].ToString();
                            }

                            if (new FileInfo(dataFileDialog.FileNames[1].ToString()).Extension.ToLower().Equals(".mdf"))
                            {
                                mdf_fullpath = dataFileDialog.FileNames[1].ToString();
                            }
                            else if (new FileInfo(dataFileDialog.FileNames[1].ToString()).Extension.ToLower().Equals(".ldf"))
                            {
                                ldf_fullpath = dataFileDialog.FileNames[1].ToString();
                            }

                            // It is an error only when neither file had a matching extension; one
                            // matching file is returned on its own.
                            if (mdf_fullpath.Equals("") && ldf_fullpath.Equals(""))
                            {
                                throw new Exception("The selected file extension is not for \"MDF/LDF\".");
                            }
                            // Adding the .mdf before the .ldf fixes the order callers get: picking
                            // db.ldf then db.mdf still yields db.mdf first and db.ldf second.
                            if (!mdf_fullpath.Equals(""))
                                l_fi.Add(new FileInfo(mdf_fullpath));
                            if (!ldf_fullpath.Equals(""))
                                l_fi.Add(new FileInfo(ldf_fullpath));
                        }
                    }
                    return l_fi;
                }
            }
        }
    }
}
