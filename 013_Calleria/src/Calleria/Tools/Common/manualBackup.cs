/*
 * Performs a whole manual SQL Server backup inside the constructor. It picks a target folder,
 * asking through a dialog when none is given, and backs up each "Live" database to an mnu_*.bak
 * file through SQLDB.NormalTakeBackup. It then zips those files with sevenZip, records the run in
 * backup_setting and database_backup_system_registry, and deletes the .bak files. Once the live
 * zip exists, the selected archive databases are backed up and zipped the same way. Any exception
 * is saved to backup_setting and shown in a message box, and the progress window is closed on
 * every exit.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GarreDor.Common;
using Calleria.Activation;

namespace Calleria.Tools.Common
{
    public class manualBackup
    {
        /// <summary>
        /// Deletes the named file if it exists and returns false only when the delete throws; a
        /// missing file counts as success.
        /// </summary>
        private bool checkTagFileDelete(string FileName)
        {
            bool returnStatus = true;
            try
            {
                if (System.IO.File.Exists(FileName))
                {
                    System.IO.File.Delete(FileName);
                }
            }
            catch (Exception)
            {
                returnStatus = false;
            }
            return returnStatus;
        }
        /// <summary>
        /// ShowProcessWindow both opens the progress window and chooses the log text saved to the
        /// registry table. TakeBackupForArchiveDatabase widens the archive pass to every "Arch"
        /// database.
        /// </summary>
        public manualBackup(string backupLocation, bool ShowProcessWindow, string WorkstationID, bool openBackupSaveLocation, bool TakeBackupForArchiveDatabase)
        {
            int TaskHandlerID = 0;
            string errors = "";
            try
            {

                string backupSaveLocation = backupLocation;
                if (backupSaveLocation.Trim().Equals(""))
                {
                    FolderBrowserDialog MyFolderBrowserDialog = new FolderBrowserDialog();
                    MyFolderBrowserDialog.ShowNewFolderButton = true;
                    DialogResult NewFolderResult = MyFolderBrowserDialog.ShowDialog();
                    if (NewFolderResult == DialogResult.OK)
                    {
                        backupSaveLocation = MyFolderBrowserDialog.SelectedPath;
                    }
                }
                // Cancelling the dialog leaves the location blank, so the method returns without
                // any backup; the finally block still runs with a handler id of 0.
                if (backupSaveLocation.Trim().Equals(""))
                {
                    return;
                }
                // The global settings are loaded first because the server name, instance, port and
                // credentials used by each backup come from GlobalVariables.
                GlobalVariables.ReadINI();
                if (ShowProcessWindow)
                {
                    // The returned handle is later passed to KillTaskFileProcessByID to close the
                    // window; it stays 0 when no window is shown.
                    TaskHandlerID = DORREZOExtendedMessage.ShowWindow("Database Backup Going on.......");
                }
                string selectMonthToTakeBackup = "select datediff(month, cast(bs_manual_arch_backup_ts as date), getdate()) as totalmonth from backup_setting with (nolock) where Bs_isServer=1 and bs_system_id='" + NewVersionSystemID.get() + "'";
                int totalMonthToTakeBackup = 0;
                DataTable backupList = new databaseConSetting().getDatabaseListFromSysDatabases(NewVersionSystemID.get());
                DataRow[] dr = backupList.Select("dbtype='Arch'");
                // When archive backups are requested every "Arch" row is kept; otherwise only rows
                // whose dbarchbackupmonthcount is negative.
                if (TakeBackupForArchiveDatabase)
                {
                    totalMonthToTakeBackup = -1;
                }
                else
                {
                    object totalMonthToTakeBackup_ = SQLCMD.executeScalar(selectMonthToTakeBackup, SQLConnection.getServerConnection(500, ""), 500);
                    totalMonthToTakeBackup_ = totalMonthToTakeBackup_ == null ? "0" : totalMonthToTakeBackup_;
                    int.TryParse(totalMonthToTakeBackup_.ToString(), out totalMonthToTakeBackup);
                    dr = backupList.Select("dbtype='Arch' and dbarchbackupmonthcount<0");
                }
                DataRow[] dr1 = backupList.Select("dbtype='Live'");
                // CopyToDataTable throws on an empty row array, so an empty clone with the same
                // columns is used when no archive rows match.
                DataTable dt = dr.Length > 0 ? dr.CopyToDataTable() : backupList.Clone();

                // An empty database list aborts the run here, before any file in the folder is
                // touched.
                if (backupList.Rows.Count.Equals(0))
                {
                    throw new Exception("No records in [backup_setting_db_name_list] table");
                }

                DateTime dtnow = DateTime.Now;
                // The "0#" format pads to two digits, so day 5 and month 3 give "05" and "03". The
                // name is the day, then the month, then the four-digit year.
                string fileName = dtnow.Day.ToString("0#") + dtnow.Month.ToString("0#") + dtnow.Year.ToString("0###");
                // Older mnu_ backups are removed first because the zip step below collects every
                // mnu_*.bak in the folder, not just the files from this run.
                System.IO.FileInfo[] backupFiles = (new System.IO.DirectoryInfo(backupSaveLocation)).GetFiles("mnu_*.bak");
                foreach (System.IO.FileInfo file in backupFiles)
                {
                    // A three-letter extension pattern also matches longer extensions such as
                    // ".bakx", so the exact extension is checked before deleting.
                    if (file.Extension.ToLower().Equals(".bak"))
                    {
                        file.Delete();
                    }
                }
                {
                    string backupFileName = "";
                    List<string> zipFileList = new List<string>();
                    string sqlversion = string.Empty;
                    {
                        // Every live database is attempted before any error is raised, so one
                        // message can list several failures. Any failure stops the run before
                        // zipping.
                        foreach (DataRow drow in dr1)
                        {
                            // The folder path is passed in, and the returned value is kept as the
                            // file to zip and later delete.
                            backupFileName = backupSaveLocation;
                            try
                            {
                                string backupDatabaseName = drow["dbname"].ToString();
                                string bakcupFilename = "mnu_" + backupDatabaseName + "_" + fileName;
                                // Only the last row's SQL version survives the loop, and that
                                // value goes into the zip name.
                                sqlversion = drow["dbsqlversion"].ToString();
                                //take database backup
                                backupFileName = SQLDB.NormalTakeBackup(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, backupDatabaseName, backupFileName, bakcupFilename, false, WorkstationID);
                                zipFileList.Add(backupFileName);
                            }
                            catch (Exception exp)
                            {
                                if (errors.Trim().Length > 0)
                                {
                                    errors = errors + Environment.NewLine;
                                }
                                errors = errors + exp.Message;
                            }
                        }
                        if (errors.Trim().Length > 0)
                        {
                            throw (new Exception("Process for create database backup error message is " + errors));
                        }
                    }
                    {
                        {
                            {
                                if (zipFileList.Count > 0)
                                {
                                    errors = "";
                                    // Example: D:\Bk\mnu_calleria_05032024_2019.zip. The "_" and
                                    // version are left out when the version is blank.
                                    string backupZipFilename = backupSaveLocation + "\\mnu_calleria_" + fileName + (sqlversion.Trim().Length > 0 ? "_" : "") + sqlversion.Trim() + ".zip";
                                    try
                                    {
                                        // The zip selects all mnu_*.bak files in the folder by
                                        // pattern; zipFileList is used only to delete them
                                        // afterwards.
                                        sevenZip.zip(GlobalVariables.installpath + "\\Zip", backupZipFilename, backupSaveLocation, "mnu_*.bak", false);
                                    }
                                    catch (Exception exp)
                                    {
                                        if (errors.Trim().Length > 0)
                                        {
                                            errors = errors + Environment.NewLine;
                                        }
                                        errors = errors + exp.Message;
                                    }
                                    if (errors.Trim().Length > 0)
                                    {
                                        throw (new Exception("Process for create zip file error message is " + errors));
                                    }
                                    // The tables are updated and the .bak files removed only when
                                    // the zip file actually exists.
                                    if (System.IO.File.Exists(backupZipFilename))
                                    {
                                        // Single quotes in the save location are doubled so the
                                        // path can sit inside the SQL string literal.
                                        string query = "update backup_setting set bs_manual_backup_ts=getdate(), bs_manual_backup_log_ts='1900-01-01', bs_manual_backup_log='', bs_manual_backup_save_location='" + backupSaveLocation.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + NewVersionSystemID.get() + "'";
                                        SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection(500, ""), 500);
                                        // The log text tells an application-exit backup, taken
                                        // with the progress window, apart from a manual one.
                                        string state = (ShowProcessWindow) ? "Application exit backup taken save in backup folder." : "Manual backup taken save in selected location.";
                                        // The same zip path is written as both the server location
                                        // and the download location, and both timestamps take the
                                        // current server time.
                                        query = "update database_backup_system_registry set dbsr_backup_ts=getdate(), dbsr_backup_log='" + state + "', dbsr_backup_file_in_server_location='" + backupZipFilename.Replace("'", "''") + "', dbsr_backup_download_ts=getdate(), dbsr_backup_download_location='" + backupZipFilename.Replace("'", "''") + "', dbsr_backup_download_log='" + state + "' where dbsr_system_id='" + NewVersionSystemID.get() + "'";
                                        SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection(500, ""), 500);
                                        try
                                        {
                                            // Failures while writing the backup location are
                                            // ignored, so they cannot reach the outer catch after
                                            // the backup is complete.
                                            DBBackupFinderIni.write(BackupIniSectionName.Manual, backupLocation);
                                        }
                                        catch { }
                                        foreach (string file in zipFileList)
                                        {
                                            if (System.IO.File.Exists(file))
                                            {
                                                System.IO.File.Delete(file);
                                            }
                                        }
                                        if (openBackupSaveLocation)
                                        {
                                            systemAPI.OpenFolder(backupSaveLocation);
                                        }
                                        // State is reset so the archive pass builds its own file
                                        // list, errors and version.
                                        errors = string.Empty;
                                        sqlversion = string.Empty;
                                        zipFileList = new List<string>();
                                        // The archive pass runs only after the live zip was found.
                                        // It uses the same folder and date name, with a
                                        // calleria_arch_ prefix on the zip.
                                        foreach (DataRow drow in dt.Rows) //backup archive database
                                        {
                                            backupFileName = backupSaveLocation;
                                            try
                                            {
                                                string backupDatabaseName = drow["dbname"].ToString();
                                                string bakcupFilename = "mnu_" + backupDatabaseName + "_" + fileName;
                                                sqlversion = drow["dbsqlversion"].ToString();
                                                //take database backup
                                                backupFileName = SQLDB.NormalTakeBackup(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, backupDatabaseName, backupFileName, bakcupFilename, false, WorkstationID);
                                                zipFileList.Add(backupFileName);
                                            }
                                            catch (Exception exp)
                                            {
                                                if (errors.Trim().Length > 0)
                                                {
                                                    errors = errors + Environment.NewLine;
                                                }
                                                errors = errors + exp.Message;
                                            }
                                        }
                                        if (errors.Trim().Length > 0)
                                        {
                                            throw (new Exception("Process for create archive database backup error message is " + errors));
                                        }
                                        if (zipFileList.Count > 0)
                                        {
                                            backupZipFilename = backupSaveLocation + "\\calleria_arch_" + fileName + (sqlversion.Trim().Length > 0 ? "_" : "") + sqlversion.Trim() + ".zip";
                                            errors = "";
                                            try
                                            {
                                                // This pattern matches every .bak file in the
                                                // folder. The live .bak files were deleted above, so
                                                // it takes the archive backups plus any other .bak
                                                // files present.
                                                sevenZip.zip(GlobalVariables.installpath + "\\Zip", backupZipFilename, backupSaveLocation, "*.bak", false);
                                            }
                                            catch (Exception exp)
                                            {
                                                if (errors.Trim().Length > 0)
                                                {
                                                    errors = errors + Environment.NewLine;
                                                }
                                                errors = errors + exp.Message;
                                            }
                                            // As with the live zip, backup_setting is updated and
                                            // the .bak files deleted only when the archive zip
                                            // exists.
                                            if (System.IO.File.Exists(backupZipFilename))
                                            {
                                                query = "update backup_setting set bs_manual_arch_backup_ts=getdate(), bs_manual_arch_backup_log_ts='1900-01-01', bs_manual_arch_backup_log='' where Bs_isServer=1 and bs_system_id='" + NewVersionSystemID.get() + "'";
                                                SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection(500, ""), 500);
                                                try
                                                {
                                                    DBBackupFinderIni.write(BackupIniSectionName.Manual, backupLocation);
                                                }
                                                catch { }
                                                foreach (string file in zipFileList)
                                                {
                                                    if (System.IO.File.Exists(file))
                                                    {
                                                        System.IO.File.Delete(file);
                                                    }
                                                }
                                                if (openBackupSaveLocation)
                                                {
                                                    systemAPI.OpenFolder(backupSaveLocation);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Closes the progress window, stores the message in backup_setting with its quotes
                // doubled, and shows it. If any of that fails, the second catch closes the window
                // and shows the newer error instead.
                try
                {
                    systemAPI.KillTaskFileProcessByID(TaskHandlerID, false);
                    SQLCMD.executeNonQuery("update backup_setting set bs_manual_backup_log_ts=getdate(), bs_manual_backup_log='" + exp.Message.Replace("'", "''") + "' where Bs_isServer=1 and bs_system_id='" + NewVersionSystemID.get() + "'", SQLConnection.getServerConnection(500, ""), 500);
                    MessageBox.Show(exp.Message, global::aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    systemAPI.KillTaskFileProcessByID(TaskHandlerID, false);
                    MessageBox.Show(ex.Message, global::aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                // Runs on every exit, including the early return, so the progress window is also
                // closed after a successful run.
                systemAPI.KillTaskFileProcessByID(TaskHandlerID, false);
            }
        }
    }
}
